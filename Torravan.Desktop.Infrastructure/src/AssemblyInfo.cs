using System.Runtime.CompilerServices;

// The SIP application registers the theme, font size and image size managers by type.
[assembly: InternalsVisibleTo("InteractionWorkspaceSIPEndpoint")]
