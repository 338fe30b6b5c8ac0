// Stand-in for the plug-in host's data contract (the host is another program and isn't here):
// the data bag keys and the status values that the payout step reads and writes.
namespace EVBERO.PluginHost.Common.DataContract
{
    public static class Constant
    {
        public const string Previous_Plugin_Input = "Previous_Plugin_Input";
        public const string Plugin_Process_Key_PayoutDataFetch = "PayoutDataFetch";
        public const string Plugin_Process_Key_InsertPayout = "InsertPayout";

        public const string Plugin_Process_Status = "Status";
        public const string Plugin_Process_Status_Faild_Reason = "Faild_Reason";
        public const string Plugin_Process_Status_Success = "Success";
        public const string Plugin_Process_Status_MarkAsComplete = "MarkAsComplete";
        public const string Plugin_Process_Status_Faild = "Faild";
    }
}
