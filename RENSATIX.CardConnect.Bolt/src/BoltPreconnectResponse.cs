/*
 * Result of a preconnect call; only the base transport fields are filled.
 */
using Newtonsoft.Json;

namespace RENSATIX.CardConnect.Bolt
{
    public class BoltPreconnectResponse : BaseBoltResponse
    {
    }
}
