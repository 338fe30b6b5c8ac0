// Stand-in for the plug-in host's data contract (the host is another program and isn't here):
// the step that the host calls.
using EVBERO.PluginHost.Common.DataContract.Adapter;
using System.Threading.Tasks;

namespace EVBERO.PluginHost.Common.DataContract.Plugin
{
    public interface IBasePluginAsync
    {
        Task<AdapterResult> RunAsync(DataBag<object> adapterDataBag);
    }
}
