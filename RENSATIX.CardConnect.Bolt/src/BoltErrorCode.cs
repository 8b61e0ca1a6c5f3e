/*
 * Lists the Bolt error codes this code tells apart, each tagged with a text and with whether the
 * API or the terminal raised it; ResponseHelper.GetBoltErrorDescription reads these tags back.
 */
namespace RENSATIX.CardConnect.Bolt
{
    /// <summary>
    /// The errorCode of a Bolt error body.
    /// </summary>
    public enum BoltErrorCode
    {
        [BoltErrorCodeDescription("Undefined error", BoltErrorCodeType.Api)]
        Undefined = 1,
        [BoltErrorCodeDescription("The terminal reported an error", BoltErrorCodeType.Terminal)]
        DeviceError = 2,
        [BoltErrorCodeDescription("Terminal not found", BoltErrorCodeType.Api)]
        TerminalNotFound = 4,
        [BoltErrorCodeDescription("Terminal not connected", BoltErrorCodeType.Api)]
        TerminalNotConnected = 6,
        [BoltErrorCodeDescription("Terminal in use", BoltErrorCodeType.Terminal)]
        TerminalInUse = 7,
        [BoltErrorCodeDescription("Command canceled", BoltErrorCodeType.Terminal)]
        CommandCanceled = 8
    }

    /// <summary>
    /// Api is also the type given for a code that has no description attribute.
    /// </summary>
    public enum BoltErrorCodeType
    {
        Api,
        Terminal
    }
}
