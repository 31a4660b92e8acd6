// Stand-in for the house-ad network: an HTTP server on 127.0.0.1, set as the web proxy.
using System;
using System.IO;
using System.Net;
using System.Net.Http;
using System.Net.Sockets;
using System.Text;
using System.Threading.Tasks;
using System.Web;

public class AdServer {
	TcpListener listener = new TcpListener(IPAddress.Loopback, 0);

	public AdServer () {
		listener.Start();
		HttpClient.DefaultProxy = new WebProxy("127.0.0.1", ((IPEndPoint)listener.LocalEndpoint).Port);
		Task.Run(() => {
			while (true)
				using (var client = listener.AcceptTcpClient())
					Answer(client.GetStream());
		});
	}

	// md.request.php?s=ID gives a banner, its click address and its image; with &givelink=1, the landing address
	void Answer (NetworkStream stream) {
		var reader = new StreamReader(stream);
		var url = new Uri(reader.ReadLine().Split(' ')[1]); // as a proxy, it is asked for whole addresses
		while (reader.ReadLine() != "") { }
		var query = HttpUtility.ParseQueryString(url.Query);
		var site = "http://" + url.Authority + "/";
		var body = url.AbsolutePath == "/banner.png"
			? new BinaryReader(typeof(AdServer).Assembly.GetManifestResourceStream("banner.png")).ReadBytes(1 << 16)
			: Encoding.UTF8.GetBytes(query["givelink"] != null ? "http://advertiser.example/landing?id=" + query["s"]
				: "banner-vg-" + site + "md.request.php?s=" + query["s"] + "&click=1-vg-" + site + "banner.png");
		stream.Write(Encoding.ASCII.GetBytes("HTTP/1.1 200 OK\r\nContent-Length: " + body.Length + "\r\n\r\n"));
		stream.Write(body);
	}
}
