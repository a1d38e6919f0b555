// Stand-in for the ZeroconfService Bonjour wrapper together with the Bonjour responder behind it,
// which no package registry serves. It encodes the TXT record as DNS-SD does; publishing writes the
// service and the TXT entries it reads back to standard output instead of answering mDNS queries.
using System;
using System.Collections.Generic;
using System.Text;

namespace ZeroconfService
{
	public class NetService : IDisposable
	{
		private readonly string domain;
		private readonly string type;
		private readonly string name;
		private readonly int port;
		private byte[] txtRecord = new byte[0];

		public NetService(string domain, string type, string name, int port)
		{
			this.domain = domain;
			this.type = type;
			this.name = name;
			this.port = port;
		}

		public void setTXTRecordData(byte[] data)
		{
			this.txtRecord = data;
		}

		/// <summary>
		/// Each entry is one length byte followed by "key=value" in UTF-8.
		/// </summary>
		public static byte[] DataFromTXTRecordDictionary(IDictionary<string, string> dict)
		{
			List<byte> data = new List<byte>();
			foreach (KeyValuePair<string, string> entry in dict)
			{
				byte[] bytes = Encoding.UTF8.GetBytes(entry.Key + "=" + entry.Value);
				data.Add(checked((byte)bytes.Length));
				data.AddRange(bytes);
			}
			return data.ToArray();
		}

		public void Publish()
		{
			StringBuilder line = new StringBuilder();
			line.AppendFormat("Published \"{0}\" {1}.{2} port {3}:", name, type, domain, port);
			for (int i = 0; i < txtRecord.Length; i += 1 + txtRecord[i])
				line.Append(' ').Append(Encoding.UTF8.GetString(txtRecord, i + 1, txtRecord[i]));
			Console.WriteLine(line);
		}

		public void Dispose()
		{
			Console.WriteLine("Withdrawn \"{0}\" {1}.{2}", name, type, domain);
		}
	}
}
