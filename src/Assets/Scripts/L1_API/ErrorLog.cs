/// <summary>
/// Sends an error report to the server: the key and up to five values are escaped and packed into a
/// JSON object, which is posted as the errorLog request through API.APIRequest. The outcome only
/// goes to the debug log, so callers never learn whether it was sent.
/// </summary>
public class ErrorLog {

    static public void SendErrorLog(string key, string value1, string value2 = "", string value3 = "", string value4 = "", string value5 = ""){
        //送る値の \ と " は二重に(送信値と外側のjsonの分)エスケープする
        System.Func<string, string> escape = (string s) => s.Replace("\\", "\\\\\\\\").Replace("\"", "\\\\\\\"");
        string jsonString = "{";

        jsonString += "\\\"key\\\":\\\"" + escape(key) + "\\\",";
        jsonString += "\\\"value1\\\":\\\"" + escape(value1) + "\\\",";
        jsonString += "\\\"value2\\\":\\\"" + escape(value2) + "\\\",";
        jsonString += "\\\"value3\\\":\\\"" + escape(value3) + "\\\",";
        jsonString += "\\\"value4\\\":\\\"" + escape(value4) + "\\\",";
        // The last field has no trailing comma. All five value fields are always sent, as empty
        // strings when they are not given.
        jsonString += "\\\"value5\\\":\\\"" + escape(value5) + "\\\"";
        jsonString += "}";

        API.APIRequest("errorLog", jsonString, (object o) => {
            L3_Debug.Log("エラーログの送信成功");

        }, () => {
            L3_Debug.Log("エラーログの送信失敗");

        });
    }

}
