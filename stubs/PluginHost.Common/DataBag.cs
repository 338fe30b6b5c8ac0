// Stand-in for the plug-in host's data contract (the host is another program and isn't here):
// the data handed to a step, one entry per source, such as the previous step's ContextData.
using System.Collections.Generic;

namespace EVBERO.PluginHost.Common.DataContract
{
    public class DataBag<T> : Dictionary<string, T>
    {
        /// <summary>
        /// An entry read through dynamic, so that a step indexes into it as its own shape.
        /// </summary>
        public new dynamic this[string key] { get => base[key]; set => base[key] = value; }
    }
}
