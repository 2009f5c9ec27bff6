/*
 * Error codes numbered implicitly from CFGNoError at 0 through CFGMaxErrorType at 42, followed by
 * three aliases that reuse existing values. Because values follow declaration order, inserting a
 * member before CFGMaxErrorType shifts every later code, and the aliases move with the members
 * they name.
 */
namespace Torravan.Platform.Configuration.Protocols.Types
{
    public enum CfgErrorType
    {
        CFGNoError = 0,
        CFGServerNotFound,
        CFGWrongProtocol,
        CFGUnknownMessage,
        CFGLoginIncorrect,
        CFGNoDBAccess,
        CFGDBError,
        CFGAppSecurityViolation,
        CFGAccessDenied,
        CFGNoPermission,
        CFGObjectNotFound,
        CFGListItemNotFound,
        CFGUniquenessViolation,
        CFGDependentObjects,
        CFGIncompleteObjectData,
        CFGIncorrectReferences,
        CFGUnchangeableInfo,
        CFGValueOutOfRange,
        CFGUnspecifiedModification,
        CFGDBResponseTimedOut,
        CFGWrongAPIParameters,
        CFGConnWriteError,
        CFGConnReadError,
        CFGConfigFileNotRead,
        CFGConfigFileIncorrect,
        CFGObjectPackingError,
        CFGUndefinedError,
        CFGHistoryLogExpired,
        CFGForcedDisconnect,
        CFGReadOnlyOperationalModeActivated,
        CFGSetOperationalModeFailed,
        CFGUnsupportedProperty,
        CFGUnsupportedObject,
        CFGExternalAuthenticationError,
        CFGLocaleItemNotChanged,
        CFGLocaleItemNotFound,
        CFGXMLParseError,
        CFGChangePasswordDenied,
        CFGUnsecureConnectionDenied,
        CFGEmptyPasswordDenied,
        CFGUserMustChangePassword,
        CFGUnsupportedEncoding,
        /// <summary>
        /// 42 is one past CFGUnsupportedEncoding at 41.
        /// </summary>
        CFGMaxErrorType,
        /// <summary>
        /// Names the desktop gives to the error types of a failed registration (the low byte of the
        /// code, e.g. 7 of "Code: 2230535 ... Application type doesn't match"); they add no code.
        /// </summary>
        CFGEApplicationException = CFGAppSecurityViolation,
        /// <summary>
        /// This and CFGEInvalidPassword both equal CFGLoginIncorrect, 4, so the three names cannot
        /// be told apart once held as a value, and ToString on 4 may return any of them.
        /// </summary>
        CFGEPersonException = CFGLoginIncorrect,
        CFGEInvalidPassword = CFGLoginIncorrect
    };
}
