// Stand-in for the plug-in host's part of a run: it creates the payout step with what the host's
// container would hand in, puts the data-fetch step's output into the data bag, runs the step and
// prints what it hands back. Usage: PluginHost <SQLite database file> <data-fetch JSON file>
using AutoMapper;
using EVBERO.CommissionEngine.Plugins.PayoutManager.InsertPayout.OT;
using EVBERO.PluginHost.Common.DataContract;
using Microsoft.Extensions.Logging.Abstractions;
using System;
using System.Collections.Generic;
using System.IO;
using System.Threading.Tasks;

namespace EVBERO.PluginHost
{
    public static class Program
    {
        public static async Task Main(string[] args)
        {
            using var context = new PayoutDbContext(args[0]);
            context.Database.EnsureCreated();

            var result = await CreatePlugin(context).RunAsync(CreateDataBag(File.ReadAllText(args[1])));
            foreach (var entry in result.ResultBag.ContextData)
            {
                Console.WriteLine($"{entry.Key}: {entry.Value}");
            }
        }

        public static Plugin CreatePlugin(PayoutDbContext context)
        {
            var mapper = new MapperConfiguration(configuration => { }).CreateMapper();
            return new Plugin(new UnitOfWork(context), NullLogger<Plugin>.Instance, mapper);
        }

        /// <summary>
        /// The data bag as the host fills it: the previous step's ContextData, holding the data-fetch
        /// step's output as JSON.
        /// </summary>
        public static DataBag<object> CreateDataBag(string payoutDataFetchJson)
        {
            var dataBag = new DataBag<object>();
            dataBag[Constant.Previous_Plugin_Input] = new Dictionary<string, string>
            {
                [Constant.Plugin_Process_Key_PayoutDataFetch] = payoutDataFetchJson
            };
            return dataBag;
        }
    }
}
