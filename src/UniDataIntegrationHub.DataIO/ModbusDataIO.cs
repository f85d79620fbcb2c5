/*
 * Exposes a Modbus master as a data input/output endpoint whose read and write requests name a
 * master method and its arguments, which are then invoked by reflection. Configuration arrives
 * through either Init overload, and the master through either LoadingPipeline overload, which must
 * run before requests can reach it. Read and Write share Invoke; Write only proceeds when the
 * DataIOInfo marks the endpoint as not read-only.
 */
using NModbus;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using UniDataIntegrationHub.AbstractClass;
using UniDataIntegrationHub.Interfaces;
using UniDataIntegrationHub.Shared.DataIO;
using UniDataIntegrationHub.Shared.Event;

namespace UniDataIntegrationHub.DataIO
{
	public class ModbusDataIO : InstanceHelp, IDataIO
	{
		private DataIOInfo dataIOInfo;
		private IModbusMaster modbusMaster;
		private object syscfg;
		private ModbusDataIOUsrCfg usrcfg;

		IProtocol protocol;
		public event EventHandler<DataIOReceivedEventArgs> DataReceived;

        public string Name
        {
            get
            {
				return dataIOInfo?.Name;
            }
        }

		public bool AllowWrite
		{
			get
			{
				return dataIOInfo?.AllowWrite ?? false;
			}
		}

		public IProtocol Protocol
        {
            get
            {
				return protocol;
            }
        }

        public IEnumerable<string> GetReadList()
		{
			return methodHelp.GetMethodNameList(typeof(IModbusMaster), "Read");
		}

		public IEnumerable<PropertyInfo> GetSysCfg()
		{
			return null;
		}

		public IEnumerable<string> GetWriteList()
		{
			return methodHelp.GetMethodNameList(typeof(IModbusMaster), "Write");
		}

		public void Init(object syscfg, object usrcfg)
		{
			this.syscfg = syscfg;
			this.usrcfg = jObjectConverterHelp.Convert<ModbusDataIOUsrCfg>(usrcfg);
		}

        public void LoadingPipeline(List<IProtocol> protocols)
        {
			// SingleOrDefault throws if several protocols share the configured name; with no user
			// config it matches a protocol whose Name is null.
			var protocol = protocols.SingleOrDefault(x => x.Name == usrcfg?.ProtocolName);
			if (protocol is not null)
            {
				this.protocol = protocol;
				// A pipeline that is not an IModbusMaster leaves the master null, so Invoke
				// returns default.
				modbusMaster = protocol.Pipeline as IModbusMaster;
            }
        }

        public void LoadingPipeline(object pipeline)
        {
			// The protocol stays as it was, so when none was loaded, Invoke skips the connection
			// check.
			modbusMaster = (IModbusMaster)pipeline;
        }

        public object Read(object info)
        {
            var result = Invoke(info);

			// Subscribers are notified even when Invoke returned default.
			DataReceived?.Invoke(this, new DataIOReceivedEventArgs(result));
			return result;
		}

		private object Invoke(object info)
		{
			// A protocol whose connector is null or disconnected blocks the call.
			if (protocol is null || protocol.Connector?.Connected == true)
			{
				var methodParameters = (MethodParameters)info;

				var methodName = methodParameters.MethodName;
				var parameters = methodParameters.Parameters;

				if (modbusMaster is not null && parameters is not null && !string.IsNullOrWhiteSpace(methodName))
				{
					return methodHelp.InvokeWithParameterConversion(modbusMaster, parameters, methodName);
				}
			}

			return default;
		}

        public object Write(object info)
		{
            // Without a DataIOInfo, for example after the two-argument Init, writes return
            // default.
            if (dataIOInfo?.ReadOnly == false)
            {
                return Invoke(info);
            }

            return default;
        }

        object ICfg.GetUsrCfg()
        {
			return new ModbusDataIOUsrCfg
			{
				

			};
        }

        public void Init(object cfg)
        {
			var info = cfg as DataIOInfo;

            // A cfg that is not a DataIOInfo leaves all existing configuration unchanged.
            if (info is not null)
            {
				dataIOInfo = info;
				usrcfg = jObjectConverterHelp.Convert<ModbusDataIOUsrCfg>(dataIOInfo.Cfg?.UsrCfg);
				syscfg = dataIOInfo.Cfg?.SysCfg;
			}
        }
    }
}
