using System;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading;
using SyviNia.Analyzer.VantageWebModule;
using Xunit;

namespace SyviNia.Tests.Analyzer
{
	public class ServiceProxyTests
	{
		/// <summary>
		/// The web module client's log-in goes out as the service's document/literal SOAP call
		/// (its action and namespace) and reads back both the result and the out parameter.
		/// </summary>
		[Fact]
		public void LoginIsSentAsTheServiceCallAndItsAnswerIsRead()
		{
			// The port comes from the system and is released just before HttpListener takes it.
			TcpListener free = new TcpListener(IPAddress.Loopback, 0);
			free.Start();
			int port = ((IPEndPoint)free.LocalEndpoint).Port;
			free.Stop();

			HttpListener listener = new HttpListener();
			listener.Prefixes.Add("http://127.0.0.1:" + port + "/");
			listener.Start();
			string action = null, body = null;
			// The server answers exactly one request. Join below checks that it was served.
			Thread server = new Thread(() =>
			{
				HttpListenerContext context = listener.GetContext();
				action = context.Request.Headers["SOAPAction"];
				using (StreamReader reader = new StreamReader(context.Request.InputStream))
					body = reader.ReadToEnd();
				byte[] answer = Encoding.UTF8.GetBytes(
					"<?xml version=\"1.0\" encoding=\"utf-8\"?><soap:Envelope xmlns:soap=\"http://schemas.xmlsoap.org/soap/envelope/\"><soap:Body>" +
					"<LoginResponse xmlns=\"http://www.syvinia.com/wsdl/vantagewebmodule\"><LoginResult>false</LoginResult><error>Wrong password</error></LoginResponse>" +
					"</soap:Body></soap:Envelope>");
				context.Response.ContentType = "text/xml; charset=utf-8";
				context.Response.OutputStream.Write(answer, 0, answer.Length);
				context.Response.Close();
			});
			// As a background thread it cannot keep the test process alive if no request ever
			// arrives.
			server.IsBackground = true;
			server.Start();

			try
			{
				using (Service service = new Service())
				{
					service.Url = "http://127.0.0.1:" + port + "/Service.asmx";
					service.Timeout = 10000;
					string error;
					bool ok = service.Login("admin", "secret", "PC1", out error);

					Assert.False(ok);
					Assert.Equal("Wrong password", error);
				}
				Assert.True(server.Join(10000));
				Assert.Equal("\"http://www.syvinia.com/wsdl/vantagewebmodule/Login\"", action);
				Assert.Contains("<Login xmlns=\"http://www.syvinia.com/wsdl/vantagewebmodule\">", body);
				Assert.Contains("<username>admin</username>", body);
				Assert.Contains("<computer>PC1</computer>", body);
			}
			finally
			{
				listener.Close();
			}
		}
	}
}
