using System.Reflection;

// The service provider logs this copyright line when it starts.
[assembly: AssemblyCopyright("Copyright (c) Torravan")]
