/*
 * Pulls a merchant's terminal list from the Bolt service and mirrors it into P2PEDevice records
 * for the current location. Each terminal's record is found or created, given the supplied beep
 * flag and display text, and then sent that text. All the changes are saved together or rolled
 * back together.
 */
using DevExpress.Data.Filtering;
using DevExpress.ExpressApp;
using RENSATIX.CardConnect.Bolt;
using RENSATIX.CardConnect.Activities;
using System;
using System.Linq;
using ZalnoRo.ExpressApp.Module.Entities;
using ZalnoRo.ExpressApp.Module.Security;
using System.Threading.Tasks;

namespace ZalnoRo.ExpressApp.Module.Services
{
    public class P2PEDeviceService : BaseService
    {
        public P2PEDeviceService(XafApplication application, IObjectSpace objectSpace) : base(application, objectSpace) { }

        /// <summary>
        /// Returns the number of terminals reported, so 3 HSNs give 3 even when some records
        /// already existed. A failed response becomes an exception carrying the error message, or
        /// the status code when no error object is present.
        /// </summary>
        public async Task<int> GetP2PEDevices(string merchantId, bool beep, string defaultDisplayText)
        {
            var client = new BoltClient();
            try
            {
                var list = await client.SendRequest<BoltListTerminalsRequest, BoltListTerminalsResponse>(BoltListTerminalsRequest.Create(merchantId));
                if (list.Success)
                {
                    foreach (var item in list.Terminals)
                    {
                        // The lookup matches on both the current location and the HSN, so a record
                        // with the same HSN under another location is not matched here.
                        var device = ObjectSpace.FindObject<P2PEDevice>(
                            new GroupOperator(GroupOperatorType.And, new CriteriaOperator[] {
                        new BinaryOperator("Location.Oid", ZalnoRoSecuritySystem.CurrentLocationId),
                        new BinaryOperator("HSN", item) }));
                        if (device == null)
                        {
                            device = ObjectSpace.CreateObject<P2PEDevice>();
                            device.MerchantID = merchantId;
                            device.HSN = item;
                        }
                        device.Name = item;
                        device.Beep = beep;
                        device.DisplayText = defaultDisplayText;
                        // Each display call is awaited inside the loop, so terminals are contacted
                        // one at a time, and a failure on any terminal aborts the loop before the
                        // commit.
                        await new DisplayActivity(new BoltTerminal(merchantId, item, beep, defaultDisplayText), defaultDisplayText).Execute();
                    }
                    ObjectSpace.CommitChanges();
                    ObjectSpace.Refresh();
                    return list.Terminals.Count();
                }
                else if (list.Error != null)
                {
                    throw new Exception(list.Error.ErrorMessage);
                }
                else
                {
                    throw new Exception(list.StatusCode.ToString());
                }
            }
            catch (Exception ex)
            {
                // Discards every record created or changed in this call, including those for
                // terminals handled before the failure.
                ObjectSpace.Rollback(true);
                throw ex;
            }
        }
    }
}
