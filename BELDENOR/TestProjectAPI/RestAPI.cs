/*
 * Wraps one JSON-over-HTTP endpoint. Each public method packs its string arguments into a
 * parameters object and places it in an envelope with a fixed interface name and its own method
 * name. It then posts the serialized text through the private Load helper. Load opens a fresh POST
 * request per call, writes the body, reads the whole reply in 4096-byte chunks, decodes it as
 * UTF-8, and returns it so the caller can parse it as a JObject. The class keeps no instance
 * state, so calls can come in any order, and each call blocks until the reply is read or an
 * exception is thrown.
 */
using System.Net;
using System.IO;
using System.Text;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

namespace TestProjectAPI
{
    /// <summary>
    /// Holds no instance fields, so one instance can serve every call and separate instances behave
    /// identically; the only shared values are the static address and the buffer size.
    /// </summary>
    public class RestAPI
    {
        /// <summary>
        /// Re-evaluated on every access because it is an expression-bodied property, so a change to
        /// the BELDENOR_PORTAL_URL environment variable takes effect on the next request without a
        /// restart. The built-in address is used only when the variable is absent and
        /// GetEnvironmentVariable returns null.
        /// </summary>
        private static string urlString => System.Environment.GetEnvironmentVariable("BELDENOR_PORTAL_URL") ?? "https://portal.example/AndroidPutApi/handler1.ashx";
        /// <summary>
        /// Size of the scratch array Load reads into; it limits one Read call, not the reply, so a
        /// 10,000-byte reply delivered in full chunks takes reads of 4096, 4096 and 1808 bytes
        /// before a fourth read returns 0.
        /// </summary>
        private const int bufferSize = 4096;
    
        /// <summary>
        /// Sends contents as the POST body and returns the entire reply body as a string; every
        /// public method goes through here. No exception is caught, so network failures, timeouts
        /// and the WebException raised for error status codes reach the caller unchanged, and
        /// nothing is retried.
        /// </summary>
        private string Load(string contents)
        {
            // A new request object per call, because an HttpWebRequest can't be reused after
            // GetResponse, so nothing carries over between calls.
            var request = (HttpWebRequest)WebRequest.Create(urlString);
            // With write buffering on, the whole body is held in memory before it is sent, so a
            // large argument such as an image string is fully copied client-side first.
            request.AllowWriteStreamBuffering = true;
            request.Method = "POST";
            // 60000 ms is 60 seconds, applied to GetRequestStream and GetResponse; an expired wait
            // surfaces as a WebException.
            request.Timeout = 60000;

            // The body has to be fully written and this stream closed before GetResponse is called
            // below; HttpWebRequest requires this order.
            var stream = request.GetRequestStream();

            // A StreamWriter created without an encoding argument writes UTF-8 without a
            // byte-order mark, which matches how the reply is decoded in the final step.
            var writer = new StreamWriter(stream);
            writer.Write(contents);
            // Flush pushes the writer's internal buffer into the request stream; closing the
            // stream without it would leave buffered JSON unsent and give an empty or truncated
            // body.
            writer.Flush();
            // Closing the underlying stream marks the body complete so the response can be
            // requested.
            stream.Close();

            // GetResponse sends the request and waits; for a non-success HTTP status it throws, so
            // execution continues past this line only when there is a reply to read.
            var resStream = request.GetResponse().GetResponseStream();

            // Collects the reply because its length isn't known in advance; the MemoryStream grows
            // as chunks arrive.
            var dataStream = new MemoryStream();
            try
            {
                var res = new byte[bufferSize];
                // Read may return fewer bytes than asked before the end, so only len bytes are
                // copied each time. A return of 0 marks the end, and an empty reply leaves
                // dataStream empty and yields an empty string.
                var len = resStream.Read(res, 0, res.Length);
                while (len > 0)
                {
                    dataStream.Write(res, 0, len);
                    len = resStream.Read(res, 0, res.Length);
                }

            }
            finally
            {
                // Runs whether or not a Read throws, releasing the response stream and the
                // connection behind it.
                if (resStream != null)
                    resStream.Close();
                if (dataStream != null)
                    dataStream.Close();
            }

            // ToArray is called after dataStream was closed in the finally block; MemoryStream
            // still allows ToArray on a closed stream, so the collected bytes remain available.
            var arrayByte = dataStream.ToArray();

            // The reply is always decoded as UTF-8 whatever charset the server declares; a leading
            // byte-order mark, if sent, stays in the string as a character.
            return Encoding.UTF8.GetString(arrayByte, 0, arrayByte.Length);
        }
	
	/// <summary>
	/// Sends nine keys, EMPID through activity, under the method CreateNewAccount. As in every
	/// public method, a null argument makes JToken.FromObject throw ArgumentNullException before
	/// any request is made.
	/// </summary>
	public JObject CreateNewAccount(string EMPID, string BDATE,string LOCATIONID, string LOCATION, string MEALTYPE, string PLANTID, string PLANT, string DEMEALTYPE, string activity)
	{
	// main is the envelope that goes on the wire; parameters is nested inside it under the
	// parameters key once it is filled.
	JObject main = new JObject();
	JObject parameters = new JObject();
	// The same literal appears in every method of this class. The method string on the next line
	// matches the C# method name, but as a literal it won't follow a rename.
	main["interface"] = "RestAPI";
	main["method"] = "CreateNewAccount";
	// Keys are string literals, and the literal, not the C# parameter name, is what goes on the
	// wire: renaming a parameter is harmless, but editing the key changes the request. A string
	// argument becomes a JSON string, so BDATE is sent as text in whatever format the caller
	// passes.
	parameters["EMPID"] = JToken.FromObject(EMPID);
	parameters["BDATE"] = JToken.FromObject(BDATE);
	parameters["LOCATIONID"] = JToken.FromObject(LOCATIONID);
	parameters["LOCATION"] = JToken.FromObject(LOCATION);
	parameters["MEALTYPE"] = JToken.FromObject(MEALTYPE);
	parameters["PLANTID"] = JToken.FromObject(PLANTID);
	parameters["PLANT"] = JToken.FromObject(PLANT);
	parameters["DEMEALTYPE"] = JToken.FromObject(DEMEALTYPE);
	parameters["activity"] = JToken.FromObject(activity);
	// Attached only after all keys are set; JObject keeps insertion order, so the serialized
	// parameters appear in the same order as the assignments above.
	main["parameters"] = parameters;
	// Default settings give compact JSON; for example, GetPONumber("T1") produces the body
	// {"interface":"RestAPI","method":"GetPONumber","parameters":{"tpnumber":"T1"}}.
	var data = JsonConvert.SerializeObject(main);
	// Load blocks for the network round trip, then the whole reply text is parsed; an empty reply
	// or a top-level JSON array throws JsonReaderException rather than returning an empty object.
	return JObject.Parse(Load(data));
	}

	/// <summary>
	/// Sends UserId and Password plus device details such as MacAddress, model, release and
	/// ipaddress, nine keys in all. ZLOGIN_AD_MES and ZLOGIN_AD_VDESK send exactly the same key set
	/// and differ only in the method string.
	/// </summary>
	public JObject ZLOGIN_AD(string UserId, string Password, string MacAddress, string model, string release, string ipaddress, string operatorname, string phonenumber, string appname)
	{
	JObject main = new JObject();
	JObject parameters = new JObject();
	main["interface"] = "RestAPI";
	main["method"] = "ZLOGIN_AD";
	parameters["UserId"] = JToken.FromObject(UserId);
	parameters["Password"] = JToken.FromObject(Password);
	parameters["MacAddress"] = JToken.FromObject(MacAddress);
	parameters["model"] = JToken.FromObject(model);
	parameters["release"] = JToken.FromObject(release);
	parameters["ipaddress"] = JToken.FromObject(ipaddress);
	parameters["operatorname"] = JToken.FromObject(operatorname);
	parameters["phonenumber"] = JToken.FromObject(phonenumber);
	parameters["appname"] = JToken.FromObject(appname);
	main["parameters"] = parameters;
	var data = JsonConvert.SerializeObject(main);
	return JObject.Parse(Load(data));
	}

	/// <summary>
	/// Three keys, UserId, Password and appname; ZLOGIN_FOMS has the same shape, so only the method
	/// string separates the two requests.
	/// </summary>
	public JObject ZLOGIN_VDESK(string UserId, string Password, string appname)
	{
	JObject main = new JObject();
	JObject parameters = new JObject();
	main["interface"] = "RestAPI";
	main["method"] = "ZLOGIN_VDESK";
	parameters["UserId"] = JToken.FromObject(UserId);
	parameters["Password"] = JToken.FromObject(Password);
	parameters["appname"] = JToken.FromObject(appname);
	main["parameters"] = parameters;
	var data = JsonConvert.SerializeObject(main);
	return JObject.Parse(Load(data));
	}

	/// <summary>
	/// The construction is duplicated rather than shared with ZLOGIN_AD, so a key change in one of
	/// these nine-key methods doesn't carry over to the others.
	/// </summary>
	public JObject ZLOGIN_AD_MES(string UserId, string Password, string MacAddress, string model, string release, string ipaddress, string operatorname, string phonenumber, string appname)
	{
	JObject main = new JObject();
	JObject parameters = new JObject();
	main["interface"] = "RestAPI";
	main["method"] = "ZLOGIN_AD_MES";
	parameters["UserId"] = JToken.FromObject(UserId);
	parameters["Password"] = JToken.FromObject(Password);
	parameters["MacAddress"] = JToken.FromObject(MacAddress);
	parameters["model"] = JToken.FromObject(model);
	parameters["release"] = JToken.FromObject(release);
	parameters["ipaddress"] = JToken.FromObject(ipaddress);
	parameters["operatorname"] = JToken.FromObject(operatorname);
	parameters["phonenumber"] = JToken.FromObject(phonenumber);
	parameters["appname"] = JToken.FromObject(appname);
	main["parameters"] = parameters;
	var data = JsonConvert.SerializeObject(main);
	return JObject.Parse(Load(data));
	}

	/// <summary>
	/// The smallest of the ZLOGIN variants: only UserId and Password, with no appname key at all.
	/// </summary>
	public JObject ZLOGIN_AD_BELDENOR(string UserId, string Password)
	{
	JObject main = new JObject();
	JObject parameters = new JObject();
	main["interface"] = "RestAPI";
	main["method"] = "ZLOGIN_AD_BELDENOR";
	parameters["UserId"] = JToken.FromObject(UserId);
	parameters["Password"] = JToken.FromObject(Password);
	main["parameters"] = parameters;
	var data = JsonConvert.SerializeObject(main);
	return JObject.Parse(Load(data));
	}

	/// <summary>
	/// Key set identical to ZLOGIN_VDESK; appname is sent as whatever string the caller passes,
	/// with no default filled in here.
	/// </summary>
	public JObject ZLOGIN_FOMS(string UserId, string Password, string appname)
	{
	JObject main = new JObject();
	JObject parameters = new JObject();
	main["interface"] = "RestAPI";
	main["method"] = "ZLOGIN_FOMS";
	parameters["UserId"] = JToken.FromObject(UserId);
	parameters["Password"] = JToken.FromObject(Password);
	parameters["appname"] = JToken.FromObject(appname);
	main["parameters"] = parameters;
	var data = JsonConvert.SerializeObject(main);
	return JObject.Parse(Load(data));
	}

	/// <summary>
	/// Seven keys, line through actionby; LADLE_DROP_TO_POTROOM sends the identical keys in the
	/// identical order, so the two differ only in their method string.
	/// </summary>
	public JObject LADLE_PICKUP_FROM_POTROOM(string line ,string section ,string ladleno ,string vno ,string tapslipno ,string ch, string actionby)
	{
	JObject main = new JObject();
	JObject parameters = new JObject();
	main["interface"] = "RestAPI";
	main["method"] = "LADLE_PICKUP_FROM_POTROOM";
	parameters["line"] = JToken.FromObject(line);
	parameters["section"] = JToken.FromObject(section);
	parameters["ladleno"] = JToken.FromObject(ladleno);
	parameters["vno"] = JToken.FromObject(vno);
	parameters["tapslipno"] = JToken.FromObject(tapslipno);
	parameters["ch"] = JToken.FromObject(ch);
	parameters["actionby"] = JToken.FromObject(actionby);
	main["parameters"] = parameters;
	var data = JsonConvert.SerializeObject(main);
	return JObject.Parse(Load(data));
	}

	/// <summary>
	/// The key ch is sent under that short name exactly as written; all seven values are strings,
	/// so ladleno and vno are never converted to numbers here.
	/// </summary>
	public JObject LADLE_DROP_TO_POTROOM(string line ,string section ,string ladleno ,string vno ,string tapslipno ,string ch, string actionby)
	{
	JObject main = new JObject();
	JObject parameters = new JObject();
	main["interface"] = "RestAPI";
	main["method"] = "LADLE_DROP_TO_POTROOM";
	parameters["line"] = JToken.FromObject(line);
	parameters["section"] = JToken.FromObject(section);
	parameters["ladleno"] = JToken.FromObject(ladleno);
	parameters["vno"] = JToken.FromObject(vno);
	parameters["tapslipno"] = JToken.FromObject(tapslipno);
	parameters["ch"] = JToken.FromObject(ch);
	parameters["actionby"] = JToken.FromObject(actionby);
	main["parameters"] = parameters;
	var data = JsonConvert.SerializeObject(main);
	return JObject.Parse(Load(data));
	}

	/// <summary>
	/// img is embedded as a JSON string, so the whole value is escaped, buffered in memory and sent
	/// in one body; its size directly drives how long the request takes against the 60-second
	/// timeout.
	/// </summary>
	public JObject UPLOADIMG(string UserId, string img)
	{
	JObject main = new JObject();
	JObject parameters = new JObject();
	main["interface"] = "RestAPI";
	main["method"] = "UPLOADIMG";
	parameters["UserId"] = JToken.FromObject(UserId);
	parameters["img"] = JToken.FromObject(img);
	main["parameters"] = parameters;
	var data = JsonConvert.SerializeObject(main);
	return JObject.Parse(Load(data));
	}

	/// <summary>
	/// Six keys; action and remark are plain strings, so any allowed values are decided by the
	/// receiver and are not checked here.
	/// </summary>
	public JObject CreateApprovalTransaction(string module, string ccode, string reqid, string approver, string action, string remark)
	{
	JObject main = new JObject();
	JObject parameters = new JObject();
	main["interface"] = "RestAPI";
	main["method"] = "CreateApprovalTransaction";
	parameters["module"] = JToken.FromObject(module);
	parameters["ccode"] = JToken.FromObject(ccode);
	parameters["reqid"] = JToken.FromObject(reqid);
	parameters["approver"] = JToken.FromObject(approver);
	parameters["action"] = JToken.FromObject(action);
	parameters["remark"] = JToken.FromObject(remark);
	main["parameters"] = parameters;
	var data = JsonConvert.SerializeObject(main);
	return JObject.Parse(Load(data));
	}

	/// <summary>
	/// qty and meter are strings, so a caller's number must already be formatted: "5" is sent with
	/// quotes as a JSON string, never as the number 5. image is carried the same way as UPLOADIMG's
	/// img.
	/// </summary>
	public JObject CreateReservation(string code, string qty, string drivername, string user, string meter, string image)
	{
	JObject main = new JObject();
	JObject parameters = new JObject();
	main["interface"] = "RestAPI";
	main["method"] = "CreateReservation";
	parameters["code"] = JToken.FromObject(code);
	parameters["qty"] = JToken.FromObject(qty);
	parameters["drivername"] = JToken.FromObject(drivername);
	parameters["user"] = JToken.FromObject(user);
	parameters["meter"] = JToken.FromObject(meter);
	parameters["image"] = JToken.FromObject(image);
	main["parameters"] = parameters;
	var data = JsonConvert.SerializeObject(main);
	return JObject.Parse(Load(data));
	}

	/// <summary>
	/// Two keys, code and empid; the returned JObject is whatever the server replied, with no field
	/// read or checked by this class.
	/// </summary>
	public JObject GetVehicleDetailQRCODE(string code, string empid)
	{
	JObject main = new JObject();
	JObject parameters = new JObject();
	main["interface"] = "RestAPI";
	main["method"] = "GetVehicleDetailQRCODE";
	parameters["code"] = JToken.FromObject(code);
	parameters["empid"] = JToken.FromObject(empid);
	main["parameters"] = parameters;
	var data = JsonConvert.SerializeObject(main);
	return JObject.Parse(Load(data));
	}

	/// <summary>
	/// tank1 and tank2 are sent as separate string keys with no arithmetic or comparison between
	/// them on this side.
	/// </summary>
	public JObject CreateTankStockEntry(string empid, string tank1, string tank2)
	{
	JObject main = new JObject();
	JObject parameters = new JObject();
	main["interface"] = "RestAPI";
	main["method"] = "CreateTankStockEntry";
	parameters["empid"] = JToken.FromObject(empid);
	parameters["tank1"] = JToken.FromObject(tank1);
	parameters["tank2"] = JToken.FromObject(tank2);
	main["parameters"] = parameters;
	var data = JsonConvert.SerializeObject(main);
	return JObject.Parse(Load(data));
	}

	/// <summary>
	/// A single key, tpnumber; GetFLATQRNUMBER builds the same shape and differs only in its method
	/// string.
	/// </summary>
	public JObject GetPONumber(string tpnumber)
	{
	JObject main = new JObject();
	JObject parameters = new JObject();
	main["interface"] = "RestAPI";
	main["method"] = "GetPONumber";
	parameters["tpnumber"] = JToken.FromObject(tpnumber);
	main["parameters"] = parameters;
	var data = JsonConvert.SerializeObject(main);
	return JObject.Parse(Load(data));
	}

	/// <summary>
	/// rawdata is one opaque string; if it already holds JSON text, it is nested as an escaped
	/// string rather than an object, so {"a":1} is sent as "{\"a\":1}".
	/// </summary>
	public JObject CreateGatePass(string rawdata)
	{
	JObject main = new JObject();
	JObject parameters = new JObject();
	main["interface"] = "RestAPI";
	main["method"] = "CreateGatePass";
	parameters["rawdata"] = JToken.FromObject(rawdata );
	main["parameters"] = parameters;
	var data = JsonConvert.SerializeObject(main);
	return JObject.Parse(Load(data));
	}

	/// <summary>
	/// The same single rawdata key as CreateGatePass, GetCoalSampleData and GetCoalExitData; only
	/// the method string differs across the four.
	/// </summary>
	public JObject GetGatepassNumber(string rawdata)
	{
	JObject main = new JObject();
	JObject parameters = new JObject();
	main["interface"] = "RestAPI";
	main["method"] = "GetGatepassNumber";
	parameters["rawdata"] = JToken.FromObject(rawdata);
	main["parameters"] = parameters;
	var data = JsonConvert.SerializeObject(main);
	return JObject.Parse(Load(data));
	}

	/// <summary>
	/// The key is tpnumber, so any value passed here is sent under that name regardless of the
	/// method string.
	/// </summary>
	public JObject GetFLATQRNUMBER(string tpnumber)
	{
	JObject main = new JObject();
	JObject parameters = new JObject();
	main["interface"] = "RestAPI";
	main["method"] = "GetFLATQRNUMBER";
	parameters["tpnumber"] = JToken.FromObject(tpnumber);
	main["parameters"] = parameters;
	var data = JsonConvert.SerializeObject(main);
	return JObject.Parse(Load(data));
	}

	/// <summary>
	/// reading stays a string, so decimal separators and units pass through untouched; "12,5" and
	/// "12.5" are sent as different texts.
	/// </summary>
	public JObject insertelectricreading(string qrcode, string reading, string empid)
	{
	JObject main = new JObject();
	JObject parameters = new JObject();
	main["interface"] = "RestAPI";
	main["method"] = "insertelectricreading";
	parameters["qrcode"] = JToken.FromObject(qrcode );
	parameters["reading"] = JToken.FromObject(reading);
	parameters["empid"] = JToken.FromObject(empid);
	main["parameters"] = parameters;
	var data = JsonConvert.SerializeObject(main);
	return JObject.Parse(Load(data));
	}

	/// <summary>
	/// Uses resvno as its key where CreateReservation uses code, so the two calls are not
	/// interchangeable even though both send qty.
	/// </summary>
	public JObject CreateReservationpost(string resvno, string qty)
	{
	JObject main = new JObject();
	JObject parameters = new JObject();
	main["interface"] = "RestAPI";
	main["method"] = "CreateReservationpost";
	parameters["resvno"] = JToken.FromObject(resvno );
	parameters["qty"] = JToken.FromObject(qty);
	main["parameters"] = parameters;
	var data = JsonConvert.SerializeObject(main);
	return JObject.Parse(Load(data));
	}

	/// <summary>
	/// ddate and ddate1 are sent as given; no date parsing, ordering check or time-zone handling
	/// happens here, so a range with ddate later than ddate1 is still sent.
	/// </summary>
	public JObject GetCoal(string ddate, string ddate1)
	{
	JObject main = new JObject();
	JObject parameters = new JObject();
	main["interface"] = "RestAPI";
	main["method"] = "GetCoal";
	parameters["ddate"] = JToken.FromObject(ddate);
	parameters["ddate1"] = JToken.FromObject(ddate1);
	main["parameters"] = parameters;
	var data = JsonConvert.SerializeObject(main);
	return JObject.Parse(Load(data));
	}

	/// <summary>
	/// One network round trip per call, with no caching in this class, so repeating the same
	/// rawdata repeats the request.
	/// </summary>
	public JObject GetCoalSampleData(string rawdata)
	{
	JObject main = new JObject();
	JObject parameters = new JObject();
	main["interface"] = "RestAPI";
	main["method"] = "GetCoalSampleData";
	parameters["rawdata"] = JToken.FromObject(rawdata );
	main["parameters"] = parameters;
	var data = JsonConvert.SerializeObject(main);
	return JObject.Parse(Load(data));
	}

	/// <summary>
	/// Four keys; image is added last, so in the serialized body it follows gatepassno, empid and
	/// work.
	/// </summary>
	public JObject UpdateCoalEntryStatus(string gatepassno , string empid, string work , string image)
	{
	JObject main = new JObject();
	JObject parameters = new JObject();
	main["interface"] = "RestAPI";
	main["method"] = "UpdateCoalEntryStatus";
	parameters["gatepassno"] = JToken.FromObject(gatepassno );
	parameters["empid"] = JToken.FromObject(empid);
	parameters["work"] = JToken.FromObject(work );
	parameters["image"] = JToken.FromObject(image);
	main["parameters"] = parameters;
	var data = JsonConvert.SerializeObject(main);
	return JObject.Parse(Load(data));
	}

	/// <summary>
	/// Same rawdata-only shape; any structure inside rawdata has to be built by the caller before
	/// the call.
	/// </summary>
	public JObject GetCoalExitData(string rawdata)
	{
	JObject main = new JObject();
	JObject parameters = new JObject();
	main["interface"] = "RestAPI";
	main["method"] = "GetCoalExitData";
	parameters["rawdata"] = JToken.FromObject(rawdata );
	main["parameters"] = parameters;
	var data = JsonConvert.SerializeObject(main);
	return JObject.Parse(Load(data));
	}

	/// <summary>
	/// finger is sent as a single JSON string; this method takes only a string, so any binary form
	/// has to be turned into text by the caller.
	/// </summary>
	public JObject FINGER_PRINT(string finger)
	{
	JObject main = new JObject();
	JObject parameters = new JObject();
	main["interface"] = "RestAPI";
	main["method"] = "FINGER_PRINT";
	parameters["finger"] = JToken.FromObject(finger );
	main["parameters"] = parameters;
	var data = JsonConvert.SerializeObject(main);
	return JObject.Parse(Load(data));
	}

	/// <summary>
	/// Three keys, UserId, key and app; unlike the ZLOGIN calls, it uses app rather than appname.
	/// </summary>
	public JObject PUSH_REG(string UserId, string key, string app)
	{
	JObject main = new JObject();
	JObject parameters = new JObject();
	main["interface"] = "RestAPI";
	main["method"] = "PUSH_REG";
	parameters["UserId"] = JToken.FromObject(UserId);
	parameters["key"] = JToken.FromObject(key );
	parameters["app"] = JToken.FromObject(app);
	main["parameters"] = parameters;
	var data = JsonConvert.SerializeObject(main);
	return JObject.Parse(Load(data));
	}

	/// <summary>
	/// Twelve keys, empid through emailid, the largest body after the incident upload; each of them
	/// must be non-null for the call to proceed.
	/// </summary>
	public JObject ZVDESK_CALL_LOG(string empid ,string name ,string plant ,string location ,string pcat ,string pscat ,string logby ,string desc ,string ipno ,string mobno ,string room ,string emailid)
	{
	JObject main = new JObject();
	JObject parameters = new JObject();
	main["interface"] = "RestAPI";
	main["method"] = "ZVDESK_CALL_LOG";
	parameters["empid"] = JToken.FromObject(empid);
	parameters["name"] = JToken.FromObject(name);
	parameters["plant"] = JToken.FromObject(plant);
	parameters["location"] = JToken.FromObject(location);
	parameters["pcat"] = JToken.FromObject(pcat);
	parameters["pscat"] = JToken.FromObject(pscat);
	parameters["logby"] = JToken.FromObject(logby);
	parameters["desc"] = JToken.FromObject(desc);
	parameters["ipno"] = JToken.FromObject(ipno);
	parameters["mobno"] = JToken.FromObject(mobno);
	parameters["room"] = JToken.FromObject(room);
	parameters["emailid"] = JToken.FromObject(emailid);
	main["parameters"] = parameters;
	var data = JsonConvert.SerializeObject(main);
	return JObject.Parse(Load(data));
	}

	/// <summary>
	/// Keys callno, eggid, status and remark, each sent under exactly that name.
	/// </summary>
	public JObject ZVDESK_CALL_RESOLVE(string callno ,string eggid ,string status ,string remark)
	{
	JObject main = new JObject();
	JObject parameters = new JObject();
	main["interface"] = "RestAPI";
	main["method"] = "ZVDESK_CALL_RESOLVE";
	parameters["callno"] = JToken.FromObject(callno);
	parameters["eggid"] = JToken.FromObject(eggid);
	parameters["status"] = JToken.FromObject(status);
	parameters["remark"] = JToken.FromObject(remark);
	main["parameters"] = parameters;
	var data = JsonConvert.SerializeObject(main);
	return JObject.Parse(Load(data));
	}

	/// <summary>
	/// The third copy of the nine-key ZLOGIN_AD body, with its own method string.
	/// </summary>
	public JObject ZLOGIN_AD_VDESK(string UserId, string Password, string MacAddress, string model, string release, string ipaddress, string operatorname, string phonenumber, string appname)
	{
	JObject main = new JObject();
	JObject parameters = new JObject();
	main["interface"] = "RestAPI";
	main["method"] = "ZLOGIN_AD_VDESK";
	parameters["UserId"] = JToken.FromObject(UserId);
	parameters["Password"] = JToken.FromObject(Password);
	parameters["MacAddress"] = JToken.FromObject(MacAddress);
	parameters["model"] = JToken.FromObject(model);
	parameters["release"] = JToken.FromObject(release);
	parameters["ipaddress"] = JToken.FromObject(ipaddress);
	parameters["operatorname"] = JToken.FromObject(operatorname);
	parameters["phonenumber"] = JToken.FromObject(phonenumber);
	parameters["appname"] = JToken.FromObject(appname);
	main["parameters"] = parameters;
	var data = JsonConvert.SerializeObject(main);
	return JObject.Parse(Load(data));
	}

	/// <summary>
	/// LAT and LONG are strings, so coordinate precision is whatever text the caller formats;
	/// passing "22.5" sends exactly those four characters with no rounding.
	/// </summary>
	public JObject FURNACE_VEHICLE_TRACKER(string MacAddress, string LAT, string LONG)
	{
	JObject main = new JObject();
	JObject parameters = new JObject();
	main["interface"] = "RestAPI";
	main["method"] = "FURNACE_VEHICLE_TRACKER";
	parameters["MacAddress"] = JToken.FromObject(MacAddress);
	parameters["LAT"] = JToken.FromObject(LAT);
	parameters["LONG"] = JToken.FromObject(LONG);
	main["parameters"] = parameters;
	var data = JsonConvert.SerializeObject(main);
	return JObject.Parse(Load(data));
	}

	/// <summary>
	/// Three keys, SLIPNO, VEHICLENO and ACTIONBY; SP_UPDATE_TAPPING_VEHICLEALLOCATION sends the
	/// same three, so only the method string tells them apart.
	/// </summary>
	public JObject SP_UPDATE_TAPPING_VEHICLENO(string SLIPNO ,string VEHICLENO, string ACTIONBY)
	{
	JObject main = new JObject();
	JObject parameters = new JObject();
	main["interface"] = "RestAPI";
	main["method"] = "SP_UPDATE_TAPPING_VEHICLENO";
	parameters["SLIPNO"] = JToken.FromObject(SLIPNO);
	parameters["VEHICLENO"] = JToken.FromObject(VEHICLENO );
	parameters["ACTIONBY"] = JToken.FromObject(ACTIONBY);
	main["parameters"] = parameters;
	var data = JsonConvert.SerializeObject(main);
	return JObject.Parse(Load(data));
	}

	/// <summary>
	/// Its arguments match the call above position for position, so calling the wrong one of the
	/// two raises no error here and just sends the other method string.
	/// </summary>
	public JObject SP_UPDATE_TAPPING_VEHICLEALLOCATION(string SLIPNO ,string VEHICLENO, string ACTIONBY)
	{
	JObject main = new JObject();
	JObject parameters = new JObject();
	main["interface"] = "RestAPI";
	main["method"] = "SP_UPDATE_TAPPING_VEHICLEALLOCATION";
	parameters["SLIPNO"] = JToken.FromObject(SLIPNO);
	parameters["VEHICLENO"] = JToken.FromObject(VEHICLENO );
	parameters["ACTIONBY"] = JToken.FromObject(ACTIONBY);
	main["parameters"] = parameters;
	var data = JsonConvert.SerializeObject(main);
	return JObject.Parse(Load(data));
	}

	/// <summary>
	/// The same SLIPNO and ACTIONBY frame as the other tapping updates, with LADDLENO as the middle
	/// key, spelled as written.
	/// </summary>
	public JObject SP_UPDATE_TAPPING_LADDLENO(string SLIPNO ,string LADDLENO, string ACTIONBY)
	{
	JObject main = new JObject();
	JObject parameters = new JObject();
	main["interface"] = "RestAPI";
	main["method"] = "SP_UPDATE_TAPPING_LADDLENO";
	parameters["SLIPNO"] = JToken.FromObject(SLIPNO);
	parameters["LADDLENO"] = JToken.FromObject(LADDLENO );
	parameters["ACTIONBY"] = JToken.FromObject(ACTIONBY);
	main["parameters"] = parameters;
	var data = JsonConvert.SerializeObject(main);
	return JObject.Parse(Load(data));
	}

	/// <summary>
	/// ACTUAL_TIME is a string, so its format is fixed by the caller; nothing here converts or
	/// validates a time.
	/// </summary>
	public JObject SP_UPDATE_TAPPING_ACTUAL_TIME(string SLIPNO ,string ACTUAL_TIME, string ACTIONBY)
	{
	JObject main = new JObject();
	JObject parameters = new JObject();
	main["interface"] = "RestAPI";
	main["method"] = "SP_UPDATE_TAPPING_ACTUAL_TIME";
	parameters["SLIPNO"] = JToken.FromObject(SLIPNO);
	parameters["ACTUAL_TIME"] = JToken.FromObject(ACTUAL_TIME );
	parameters["ACTIONBY"] = JToken.FromObject(ACTIONBY);
	main["parameters"] = parameters;
	var data = JsonConvert.SerializeObject(main);
	return JObject.Parse(Load(data));
	}

	/// <summary>
	/// The only tapping update with four keys: POT_NO sits between SLIPNO and TAPWT, and TAPWT is
	/// sent as a string, not a number.
	/// </summary>
	public JObject SP_UPDATE_TAPPING_TAPWT(string SLIPNO ,string POT_NO ,string TAPWT, string ACTIONBY)
	{
	JObject main = new JObject();
	JObject parameters = new JObject();
	main["interface"] = "RestAPI";
	main["method"] = "SP_UPDATE_TAPPING_TAPWT";
	parameters["SLIPNO"] = JToken.FromObject(SLIPNO);
	parameters["POT_NO"] = JToken.FromObject(POT_NO );
	parameters["TAPWT"] = JToken.FromObject(TAPWT );
	parameters["ACTIONBY"] = JToken.FromObject(ACTIONBY);
	main["parameters"] = parameters;
	var data = JsonConvert.SerializeObject(main);
	return JObject.Parse(Load(data));
	}

	/// <summary>
	/// Combines the tracker's MacAddress, LAT and LONG with slipno, vno and actionby in lowercase;
	/// JSON keys are case-sensitive, so slipno here is a different key from the SLIPNO used by the
	/// tapping updates.
	/// </summary>
	public JObject FURNACE_VEHICLE_LADDLE_INSERT(string MacAddress ,string LAT ,string LONG ,string slipno ,string vno, string actionby)
	{
	JObject main = new JObject();
	JObject parameters = new JObject();
	main["interface"] = "RestAPI";
	main["method"] = "FURNACE_VEHICLE_LADDLE_INSERT";
	parameters["MacAddress"] = JToken.FromObject(MacAddress);
	parameters["LAT"] = JToken.FromObject(LAT);
	parameters["LONG"] = JToken.FromObject(LONG);
	parameters["slipno"] = JToken.FromObject(slipno);
	parameters["vno"] = JToken.FromObject(vno );
	parameters["actionby"] = JToken.FromObject(actionby);
	main["parameters"] = parameters;
	var data = JsonConvert.SerializeObject(main);
	return JObject.Parse(Load(data));
	}

	/// <summary>
	/// Four uppercase string keys, with FURNACENO added last in the body after ACTIONBY.
	/// </summary>
	public JObject LADLE_POURING_START_UPDATE(string SLIPNO ,string LADDLENO ,string ACTIONBY, string FURNACENO)
	{
	JObject main = new JObject();
	JObject parameters = new JObject();
	main["interface"] = "RestAPI";
	main["method"] = "LADLE_POURING_START_UPDATE";
	parameters["SLIPNO"] = JToken.FromObject(SLIPNO);
	parameters["LADDLENO"] = JToken.FromObject(LADDLENO );
	parameters["ACTIONBY"] = JToken.FromObject(ACTIONBY );
	parameters["FURNACENO"] = JToken.FromObject(FURNACENO);
	main["parameters"] = parameters;
	var data = JsonConvert.SerializeObject(main);
	return JObject.Parse(Load(data));
	}

	/// <summary>
	/// Sends SLIPNO alone, so the slip number is the only value this request shares with the
	/// pouring start call above.
	/// </summary>
	public JObject LADLE_POURING_END_UPDATE(string SLIPNO)
	{
	JObject main = new JObject();
	JObject parameters = new JObject();
	main["interface"] = "RestAPI";
	main["method"] = "LADLE_POURING_END_UPDATE";
	parameters["SLIPNO"] = JToken.FromObject(SLIPNO);
	main["parameters"] = parameters;
	var data = JsonConvert.SerializeObject(main);
	return JObject.Parse(Load(data));
	}

	/// <summary>
	/// A single lowercase id key; a numeric id must be passed as text, so "42" is sent quoted.
	/// </summary>
	public JObject UPDATE_DRIVER_ACTIVITY(string id)
	{
	JObject main = new JObject();
	JObject parameters = new JObject();
	main["interface"] = "RestAPI";
	main["method"] = "UPDATE_DRIVER_ACTIVITY";
	parameters["id"] = JToken.FromObject(id);
	main["parameters"] = parameters;
	var data = JsonConvert.SerializeObject(main);
	return JObject.Parse(Load(data));
	}

	/// <summary>
	/// PROBLEMID and VEHICLEID plus LAT and LONG; the coordinates are strings here, as in the
	/// tracker calls.
	/// </summary>
	public JObject TBL_VEHICLE_PROBLEM_TRAN_DTL(string PROBLEMID, string VEHICLEID, string LAT,string LONG)
	{
	JObject main = new JObject();
	JObject parameters = new JObject();
	main["interface"] = "RestAPI";
	main["method"] = "TBL_VEHICLE_PROBLEM_TRAN_DTL";
	parameters["PROBLEMID"] = JToken.FromObject(PROBLEMID);
	parameters["VEHICLEID"] = JToken.FromObject(VEHICLEID);
	parameters["LAT"] = JToken.FromObject(LAT );
	parameters["LONG"] = JToken.FromObject(LONG);
	main["parameters"] = parameters;
	var data = JsonConvert.SerializeObject(main);
	return JObject.Parse(Load(data));
	}

	/// <summary>
	/// Sends PROBLEMID, VEHICLEID and USER, using the same VEHICLEID key name as the call above,
	/// with USER in place of the coordinates.
	/// </summary>
	public JObject TBL_LADDLE_PROBLEM_TRAN_DTL(string PROBLEMID, string VEHICLEID, string USER)
	{
	JObject main = new JObject();
	JObject parameters = new JObject();
	main["interface"] = "RestAPI";
	main["method"] = "TBL_LADDLE_PROBLEM_TRAN_DTL";
	parameters["PROBLEMID"] = JToken.FromObject(PROBLEMID);
	parameters["VEHICLEID"] = JToken.FromObject(VEHICLEID);
	parameters["USER"] = JToken.FromObject(USER);
	main["parameters"] = parameters;
	var data = JsonConvert.SerializeObject(main);
	return JObject.Parse(Load(data));
	}

	/// <summary>
	/// Keys id, feeback, remark and empid; the second key is the literal feeback, and that exact
	/// string is what appears in the body.
	/// </summary>
	public JObject TBL_CANTEEN_FOOD_FEEDBACK(string id ,string feeback ,string remark, string empid)
	{
	JObject main = new JObject();
	JObject parameters = new JObject();
	main["interface"] = "RestAPI";
	main["method"] = "TBL_CANTEEN_FOOD_FEEDBACK";
	parameters["id"] = JToken.FromObject(id);
	parameters["feeback"] = JToken.FromObject(feeback);
	parameters["remark"] = JToken.FromObject(remark );
	parameters["empid"] = JToken.FromObject(empid);
	main["parameters"] = parameters;
	var data = JsonConvert.SerializeObject(main);
	return JObject.Parse(Load(data));
	}

	/// <summary>
	/// Keys reqid, empid, status and loc; Tbl_Store_Reservation_Reser_UserData sends the same
	/// trailing three keys with resno in place of reqid.
	/// </summary>
	public JObject TBL_PASSREQUEST(string reqid ,string empid ,string status, string loc)
	{
	JObject main = new JObject();
	JObject parameters = new JObject();
	main["interface"] = "RestAPI";
	main["method"] = "TBL_PASSREQUEST";
	parameters["reqid"] = JToken.FromObject(reqid);
	parameters["empid"] = JToken.FromObject(empid);
	parameters["status"] = JToken.FromObject(status );
	parameters["loc"] = JToken.FromObject(loc);
	main["parameters"] = parameters;
	var data = JsonConvert.SerializeObject(main);
	return JObject.Parse(Load(data));
	}

	/// <summary>
	/// Only the first key differs from TBL_PASSREQUEST; the mixed-case method string is sent
	/// exactly as written.
	/// </summary>
	public JObject Tbl_Store_Reservation_Reser_UserData(string resno ,string empid ,string status, string loc)
	{
	JObject main = new JObject();
	JObject parameters = new JObject();
	main["interface"] = "RestAPI";
	main["method"] = "Tbl_Store_Reservation_Reser_UserData";
	parameters["resno"] = JToken.FromObject(resno);
	parameters["empid"] = JToken.FromObject(empid);
	parameters["status"] = JToken.FromObject(status );
	parameters["loc"] = JToken.FromObject(loc);
	main["parameters"] = parameters;
	var data = JsonConvert.SerializeObject(main);
	return JObject.Parse(Load(data));
	}

	/// <summary>
	/// Six keys; strFlag is plain text chosen by the caller, and roleid appears in no other Update
	/// method here.
	/// </summary>
	public JObject UpdateCER(string cerno ,string empid ,string roleid ,string strFlag ,string remark, string loc)
	{
	JObject main = new JObject();
	JObject parameters = new JObject();
	main["interface"] = "RestAPI";
	main["method"] = "UpdateCER";
	parameters["cerno"] = JToken.FromObject(cerno);
	parameters["empid"] = JToken.FromObject(empid );
	parameters["roleid"] = JToken.FromObject(roleid);
	parameters["strFlag"] = JToken.FromObject(strFlag );
	parameters["remark"] = JToken.FromObject(remark );
	parameters["loc"] = JToken.FromObject(loc);
	main["parameters"] = parameters;
	var data = JsonConvert.SerializeObject(main);
	return JObject.Parse(Load(data));
	}

	/// <summary>
	/// Like UpdateCER without roleid: mmid, empid, strFlag, remark and loc, in that order.
	/// </summary>
	public JObject UpdateIMM(string mmid ,string empid ,string strFlag ,string remark, string loc)
	{
	JObject main = new JObject();
	JObject parameters = new JObject();
	main["interface"] = "RestAPI";
	main["method"] = "UpdateIMM";
	parameters["mmid"] = JToken.FromObject(mmid);
	parameters["empid"] = JToken.FromObject(empid );
	parameters["strFlag"] = JToken.FromObject(strFlag );
	parameters["remark"] = JToken.FromObject(remark );
	parameters["loc"] = JToken.FromObject(loc);
	main["parameters"] = parameters;
	var data = JsonConvert.SerializeObject(main);
	return JObject.Parse(Load(data));
	}

	/// <summary>
	/// Seven keys, slipno through action; UpdateNRGP builds exactly the same body apart from the
	/// method string.
	/// </summary>
	public JObject UpdateRGP(string slipno ,string role ,string remark ,string statuscode ,string empid ,string loc, string action)
	{
	JObject main = new JObject();
	JObject parameters = new JObject();
	main["interface"] = "RestAPI";
	main["method"] = "UpdateRGP";
	parameters["slipno"] = JToken.FromObject(slipno);
	parameters["role"] = JToken.FromObject(role );
	parameters["remark"] = JToken.FromObject(remark );
	parameters["statuscode"] = JToken.FromObject(statuscode );
	parameters["empid"] = JToken.FromObject(empid );
	parameters["loc"] = JToken.FromObject(loc );
	parameters["action"] = JToken.FromObject(action);
	main["parameters"] = parameters;
	var data = JsonConvert.SerializeObject(main);
	return JObject.Parse(Load(data));
	}

	/// <summary>
	/// A separate copy of UpdateRGP's construction, so a key change has to be made in both for the
	/// two bodies to stay alike.
	/// </summary>
	public JObject UpdateNRGP(string slipno ,string role ,string remark ,string statuscode ,string empid ,string loc, string action)
	{
	JObject main = new JObject();
	JObject parameters = new JObject();
	main["interface"] = "RestAPI";
	main["method"] = "UpdateNRGP";
	parameters["slipno"] = JToken.FromObject(slipno);
	parameters["role"] = JToken.FromObject(role );
	parameters["remark"] = JToken.FromObject(remark );
	parameters["statuscode"] = JToken.FromObject(statuscode );
	parameters["empid"] = JToken.FromObject(empid );
	parameters["loc"] = JToken.FromObject(loc );
	parameters["action"] = JToken.FromObject(action);
	main["parameters"] = parameters;
	var data = JsonConvert.SerializeObject(main);
	return JObject.Parse(Load(data));
	}

	/// <summary>
	/// Twenty-one keys, the largest request here, carrying two image strings, INC_TKIMAGE and
	/// INC_UPIMAGE, in one body; a single null among the 21 arguments stops the call before
	/// anything is sent.
	/// </summary>
	public JObject BELDENOR_UPLOADING_INCIDENT_DATA(string INC_TKIMAGE ,string INC_UPIMAGE ,string INC_CATEGORY ,string INC_LAT ,string INC_LONG ,string INC_PLANT ,string INC_DEPT ,string INC_LOCATION ,string INC_LMARK ,string EMPID ,string EMPNAME ,string EMAILID ,string INC_TYPE ,string INC_CAUSE ,string INC_SEVERITY ,string INC_DATE ,string INC_HEADER ,string INC_DESC ,string INC_IMIDIATE ,string INC_RES_DEPT, string INC_RES_LOC)
	{
	JObject main = new JObject();
	JObject parameters = new JObject();
	main["interface"] = "RestAPI";
	main["method"] = "BELDENOR_UPLOADING_INCIDENT_DATA";
	parameters["INC_TKIMAGE"] = JToken.FromObject(INC_TKIMAGE);
	parameters["INC_UPIMAGE"] = JToken.FromObject(INC_UPIMAGE);
	parameters["INC_CATEGORY"] = JToken.FromObject(INC_CATEGORY);
	parameters["INC_LAT"] = JToken.FromObject(INC_LAT);
	parameters["INC_LONG"] = JToken.FromObject(INC_LONG);
	parameters["INC_PLANT"] = JToken.FromObject(INC_PLANT);
	parameters["INC_DEPT"] = JToken.FromObject(INC_DEPT);
	parameters["INC_LOCATION"] = JToken.FromObject(INC_LOCATION);
	parameters["INC_LMARK"] = JToken.FromObject(INC_LMARK);
	parameters["EMPID"] = JToken.FromObject(EMPID);
	parameters["EMPNAME"] = JToken.FromObject(EMPNAME);
	parameters["EMAILID"] = JToken.FromObject(EMAILID);
	parameters["INC_TYPE"] = JToken.FromObject(INC_TYPE);
	parameters["INC_CAUSE"] = JToken.FromObject(INC_CAUSE);
	parameters["INC_SEVERITY"] = JToken.FromObject(INC_SEVERITY);
	parameters["INC_DATE"] = JToken.FromObject(INC_DATE);
	parameters["INC_HEADER"] = JToken.FromObject(INC_HEADER);
	parameters["INC_DESC"] = JToken.FromObject(INC_DESC);
	parameters["INC_IMIDIATE"] = JToken.FromObject(INC_IMIDIATE);
	parameters["INC_RES_DEPT"] = JToken.FromObject(INC_RES_DEPT);
	parameters["INC_RES_LOC"] = JToken.FromObject(INC_RES_LOC);
	main["parameters"] = parameters;
	var data = JsonConvert.SerializeObject(main);
	return JObject.Parse(Load(data));
	}

	/// <summary>
	/// Three keys, INC_ID, EMP_ID and REMARKS; EMP_ID has an underscore while the upload call uses
	/// EMPID, and both are sent exactly as written.
	/// </summary>
	public JObject BELDENOR_REJECTINGING_INCIDENT_DATA(string INC_ID ,string EMP_ID, string REMARKS)
	{
	JObject main = new JObject();
	JObject parameters = new JObject();
	main["interface"] = "RestAPI";
	main["method"] = "BELDENOR_REJECTINGING_INCIDENT_DATA";
	parameters["INC_ID"] = JToken.FromObject(INC_ID);
	parameters["EMP_ID"] = JToken.FromObject(EMP_ID );
	parameters["REMARKS"] = JToken.FromObject(REMARKS);
	main["parameters"] = parameters;
	var data = JsonConvert.SerializeObject(main);
	return JObject.Parse(Load(data));
	}

	/// <summary>
	/// Adds EMP_NAME and EMP_EMAIL to the rejection call's keys; REMARKS stays last in the body.
	/// </summary>
	public JObject BELDENOR_REOPENED_INCIDENT_DATA(string INC_ID ,string EMP_ID ,string EMP_NAME ,string EMP_EMAIL, string REMARKS)
	{
	JObject main = new JObject();
	JObject parameters = new JObject();
	main["interface"] = "RestAPI";
	main["method"] = "BELDENOR_REOPENED_INCIDENT_DATA";
	parameters["INC_ID"] = JToken.FromObject(INC_ID);
	parameters["EMP_ID"] = JToken.FromObject(EMP_ID);
	parameters["EMP_NAME"] = JToken.FromObject(EMP_NAME );
	parameters["EMP_EMAIL"] = JToken.FromObject(EMP_EMAIL );
	parameters["REMARKS"] = JToken.FromObject(REMARKS);
	main["parameters"] = parameters;
	var data = JsonConvert.SerializeObject(main);
	return JObject.Parse(Load(data));
	}

	/// <summary>
	/// INC_TARGET_DATE is a string, so the date format is whatever the caller passes; the remaining
	/// three keys carry the INC_TARGET_ASSIGN_ prefix.
	/// </summary>
	public JObject BELDENOR_UPDATING_TARGET_DATE(string INC_ID ,string INC_TARGET_DATE ,string INC_TARGET_ASSIGN_EMPID ,string INC_TARGET_ASSIGN_EMPNAME, string INC_TARGET_ASSIGN_EMAIL)
	{
	JObject main = new JObject();
	JObject parameters = new JObject();
	main["interface"] = "RestAPI";
	main["method"] = "BELDENOR_UPDATING_TARGET_DATE";
	parameters["INC_ID"] = JToken.FromObject(INC_ID);
	parameters["INC_TARGET_DATE"] = JToken.FromObject(INC_TARGET_DATE);
	parameters["INC_TARGET_ASSIGN_EMPID"] = JToken.FromObject(INC_TARGET_ASSIGN_EMPID);
	parameters["INC_TARGET_ASSIGN_EMPNAME"] = JToken.FromObject(INC_TARGET_ASSIGN_EMPNAME);
	parameters["INC_TARGET_ASSIGN_EMAIL"] = JToken.FromObject(INC_TARGET_ASSIGN_EMAIL);
	main["parameters"] = parameters;
	var data = JsonConvert.SerializeObject(main);
	return JObject.Parse(Load(data));
	}

	/// <summary>
	/// Nine keys, all but INC_ID prefixed INC_ACTION_; INC_ACTION_IMAGE is added last, so the image
	/// string ends the serialized body.
	/// </summary>
	public JObject BELDENOR_UPDATING_ACTION_DETAILS(string INC_ID ,string INC_ACTION_EMPID ,string INC_ACTION_EMPNAME ,string INC_ACTION_EMAIL ,string INC_ACTION_DEPT_ID ,string INC_ACTION_LOCATION_ID ,string INC_ACTION_ACTUAL_CAUSE ,string INC_ACTION_DESC, string INC_ACTION_IMAGE)
	{
	JObject main = new JObject();
	JObject parameters = new JObject();
	main["interface"] = "RestAPI";
	main["method"] = "BELDENOR_UPDATING_ACTION_DETAILS";
	parameters["INC_ID"] = JToken.FromObject(INC_ID);
	parameters["INC_ACTION_EMPID"] = JToken.FromObject(INC_ACTION_EMPID);
	parameters["INC_ACTION_EMPNAME"] = JToken.FromObject(INC_ACTION_EMPNAME);
	parameters["INC_ACTION_EMAIL"] = JToken.FromObject(INC_ACTION_EMAIL);
	parameters["INC_ACTION_DEPT_ID"] = JToken.FromObject(INC_ACTION_DEPT_ID);
	parameters["INC_ACTION_LOCATION_ID"] = JToken.FromObject(INC_ACTION_LOCATION_ID);
	parameters["INC_ACTION_ACTUAL_CAUSE"] = JToken.FromObject(INC_ACTION_ACTUAL_CAUSE);
	parameters["INC_ACTION_DESC"] = JToken.FromObject(INC_ACTION_DESC);
	parameters["INC_ACTION_IMAGE"] = JToken.FromObject(INC_ACTION_IMAGE);
	main["parameters"] = parameters;
	var data = JsonConvert.SerializeObject(main);
	return JObject.Parse(Load(data));
	}

	/// <summary>
	/// Nine keys; most use the INC_SCLOSED_ prefix, but the image key is INC_SCLOSE_IMAGE and the
	/// severity key is INC_SCLOSED_SEVERTY, each sent exactly as spelled here.
	/// </summary>
	public JObject BELDENOR_UPDATING_SCLOSED_DETAILS(string INC_ID ,string INC_SCLOSED_TYPE ,string INC_SCLOSED_CAUSE ,string INC_SCLOSED_SEVERTY ,string INC_SCLOSE_IMAGE ,string INC_SCLOSED_EMPID ,string INC_SCLOSED_EMPNAME ,string INC_SCLOSED_EMAIL, string INC_SCLOSED_DESC)
	{
	JObject main = new JObject();
	JObject parameters = new JObject();
	main["interface"] = "RestAPI";
	main["method"] = "BELDENOR_UPDATING_SCLOSED_DETAILS";
	parameters["INC_ID"] = JToken.FromObject(INC_ID);
	parameters["INC_SCLOSED_TYPE"] = JToken.FromObject(INC_SCLOSED_TYPE);
	parameters["INC_SCLOSED_CAUSE"] = JToken.FromObject(INC_SCLOSED_CAUSE);
	parameters["INC_SCLOSED_SEVERTY"] = JToken.FromObject(INC_SCLOSED_SEVERTY);
	parameters["INC_SCLOSE_IMAGE"] = JToken.FromObject(INC_SCLOSE_IMAGE);
	parameters["INC_SCLOSED_EMPID"] = JToken.FromObject(INC_SCLOSED_EMPID);
	parameters["INC_SCLOSED_EMPNAME"] = JToken.FromObject(INC_SCLOSED_EMPNAME);
	parameters["INC_SCLOSED_EMAIL"] = JToken.FromObject(INC_SCLOSED_EMAIL);
	parameters["INC_SCLOSED_DESC"] = JToken.FromObject(INC_SCLOSED_DESC);
	main["parameters"] = parameters;
	var data = JsonConvert.SerializeObject(main);
	return JObject.Parse(Load(data));
	}

    }
}
