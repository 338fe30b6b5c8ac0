// Stand-in for the plug-in host's data contract (the host is another program and isn't here):
// what a step hands back, its statuses and the data for the next step as key and string value.
using System.Collections.Generic;

namespace EVBERO.PluginHost.Common.DataContract.Adapter
{
    public class AdapterResult
    {
        public ResultBag ResultBag { get; } = new ResultBag();
    }

    public class ResultBag
    {
        public Dictionary<string, string> ContextData { get; } = new Dictionary<string, string>();
    }
}
