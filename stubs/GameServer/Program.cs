// Stand-in for the game's server: HTTP on 127.0.0.1 speaking the game's protocol through its own CommonEncoder and Http*Data_* classes.
using System;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.IO;
using System.Linq;
using System.Net;
using System.Reflection;
using System.Text;
using System.Web;
using LitJson;

public static class Program
{
	// 共通鍵 (KotodamaHttpServer と同じ仮の文字列)
	const string KEY = "COMMON_KEY_PLACEHOLDER", IV = "COMMON_IV_PLACEHOLDER";
	static readonly string DATA = Path.Combine(AppContext.BaseDirectory, "data");
	static readonly Dictionary<Type, object> mst = new Dictionary<Type, object>();
	public static string host;

	public static int Now { get { return (int)DateTimeOffset.UtcNow.ToUnixTimeSeconds(); } }

	/// <summary>マスタ (data/クラス名.json)</summary>
	public static List<T> Mst<T>()
	{
		object list;
		if (!mst.TryGetValue(typeof(T), out list)) {
			string file = Path.Combine(DATA, typeof(T).Name + ".json");
			mst[typeof(T)] = list = File.Exists(file) ? JsonMapper.ToObject<List<T>>(File.ReadAllText(file)) : new List<T>();
		}
		return (List<T>)list;
	}

	static void Main(string[] args)
	{
		Serve(Start(args[0]));
	}

	/// <summary>127.0.0.1:port で受け付け始める (答えるのは Serve。テストは同じプロセスで動かす)</summary>
	public static HttpListener Start(string port)
	{
		host = "127.0.0.1:" + port;
		// 計算プロパティ (u_Chara.stamina など、クライアントの保存データを読む) は呼ばず、フィールドだけを書く
		JsonMapper.RegisterExporter<u_Chara>(Fields);
		JsonMapper.RegisterExporter<u_User>(Fields);
		JsonMapper.RegisterExporter<u_League>(Fields);
		HttpListener http = new HttpListener();
		http.Prefixes.Add("http://" + host + "/");
		http.Start();
		Console.WriteLine("GameServer listening on http://" + host + "/");
		return http;
	}

	/// <summary>止められるまで答える</summary>
	public static void Serve(HttpListener http)
	{
		while (http.IsListening) {
			HttpListenerContext ctx;
			try { ctx = http.GetContext(); } catch (Exception) when (!http.IsListening) { return; }
			try {
				byte[] body = Serve(ctx.Request);
				if (body == null) ctx.Response.StatusCode = 404;
				else ctx.Response.OutputStream.Write(body, 0, body.Length);
			} catch (Exception e) {
				Console.WriteLine(e);
				ctx.Response.StatusCode = 500;
			}
			ctx.Response.Close();
		}
	}

	static void Fields<T>(T obj, JsonWriter w)
	{
		w.WriteObjectStart();
		foreach (FieldInfo f in typeof(T).GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic)) {
			w.WritePropertyName(f.Name.TrimStart('_'));
			JsonMapper.ToJson(f.GetValue(obj), w);
		}
		w.WriteObjectEnd();
	}

	static byte[] Serve(HttpListenerRequest req)
	{
		string path = req.Url.AbsolutePath;
		Console.WriteLine(req.HttpMethod + " " + path);
		if (req.HttpMethod == "GET") {
			// オープニングムービー (仮の短いファイル)、アセットバンドル (中身のないzip: アセットは空の代替物になる)、ブラウザのページ
			if (path == "/unitymovie/product/opening.mp4") return Encoding.ASCII.GetBytes("\0\0\0\x14ftypisom\0\0\x02\0isom");
			if (path.Contains("/os1/")) return Encoding.ASCII.GetBytes("PK\x05\x06" + new string('\0', 18));
			if (path.Contains("/web/")) return Encoding.UTF8.GetBytes("<html><body>" + WebUtility.HtmlEncode(path) + "</body></html>");
			return null;
		}
		NameValueCollection form = HttpUtility.ParseQueryString(new StreamReader(req.InputStream).ReadToEnd());
		MethodInfo m = typeof(Handlers).GetMethod(path.Substring(path.LastIndexOf('/') + 1));
		if (m == null) return null;
		return Encoding.UTF8.GetBytes(Api(m, form["c"], form["u"]));
	}

	/// <summary>受信データを復号して担当の処理に渡し、結果を同じ鍵で暗号化して返す</summary>
	static string Api(MethodInfo m, string c, string u)
	{
		Player p = null;
		string ky = KEY, iv = IV;
		if (u != null) {
			// 知らないユーザ・古い鍵 (別の端末に引き継がれた) は "de"
			if (!Player.byId.TryGetValue(int.Parse(u), out p)) return "de";
			ky = p.user.ky;
			iv = p.user.iv;
		}
		HttpSendDataBase q = null;
		if (c != "_AjKj_CL0D") {
			try {
				string json = CommonEncoder.bin2utf(CommonEncoder.Decompress(CommonEncoder.Decrypt(ky, iv, Convert.FromBase64String(c))));
				q = (HttpSendDataBase)JsonMapper.ToObject(json, m.GetParameters()[1].ParameterType);
			} catch (Exception) {
				return "de";
			}
			if (p != null && q.tutoProgress != 0) p.user.tutoProgress = q.tutoProgress;
		}
		HttpRecvDataBase r = Gate(m, q) ?? (HttpRecvDataBase)m.Invoke(null, new object[] { p, q });
		if (p != null && r.r == HttpRecvDataBase.RCode.Success) p.Fill(r);
		r.serverTime = Now;
		byte[] enc = CommonEncoder.Encrypt(ky, iv, CommonEncoder.Compress(CommonEncoder.utf2bin(JsonMapper.ToJson(r))));
		return Convert.ToBase64String(enc);
	}

	/// <summary>
	/// メンテナンス中 (server.json の mainte: そのお知らせ)・minAppVer より古いアプリ・MstTime より古いマスタ (マスタを取る data_GetMstData は除く) は
	/// 処理せずにその結果コード (どれでもなければ null)
	/// </summary>
	static HttpRecvDataBase Gate(MethodInfo m, HttpSendDataBase q)
	{
		ServerConf conf = ServerConf.conf;
		SendDataHead head = (q == null ? null : q.httpDataHead) ?? new SendDataHead();
		HttpRecvDataBase r = (HttpRecvDataBase)Activator.CreateInstance(m.ReturnType);
		Version app;
		if (conf.mainte != null) {
			r.r = HttpRecvDataBase.RCode.Mainte;
			r.errMsg = conf.mainte;
		}
		else if (q != null && (!Version.TryParse(head.appVer, out app) || app < Version.Parse(conf.minAppVer))) r.r = HttpRecvDataBase.RCode.OldVerApp;
		else if (q != null && m.Name != "data_GetMstData" && head.mstTime < MstTime) r.r = HttpRecvDataBase.RCode.OldVerMst;
		else return null;
		return r;
	}

	/// <summary>マスタ全部 (data/m_*.json、"@server@" はこのサーバのアドレス)</summary>
	public static MstRecordSet[] MstList()
	{
		return Directory.GetFiles(DATA, "m_*.json").Select(f => new MstRecordSet {
			name = Path.GetFileNameWithoutExtension(f),
			recordSet = Convert.ToBase64String(Encoding.UTF8.GetBytes(File.ReadAllText(f).Replace("@server@", host))),
		}).ToArray();
	}

	public static int MstTime
	{
		get { return ServerConf.conf.mstTime != 0 ? ServerConf.conf.mstTime : (int)new DateTimeOffset(Directory.GetFiles(DATA, "m_*.json").Max(f => File.GetLastWriteTimeUtc(f))).ToUnixTimeSeconds(); }
	}
}
