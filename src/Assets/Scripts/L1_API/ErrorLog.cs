public class ErrorLog {

    static public void SendErrorLog(string key, string value1, string value2 = "", string value3 = "", string value4 = "", string value5 = ""){
        string jsonString = "{";

        jsonString += "\\\"key\\\":\\\"" + key + "\\\",";
        jsonString += "\\\"value1\\\":\\\"" + value1 + "\\\",";
        jsonString += "\\\"value2\\\":\\\"" + value2 + "\\\",";
        jsonString += "\\\"value3\\\":\\\"" + value3 + "\\\",";
        jsonString += "\\\"value4\\\":\\\"" + value4 + "\\\",";
        jsonString += "\\\"value5\\\":\\\"" + value5 + "\\\"";
        jsonString += "}";

        API.APIRequest("errorLog", jsonString, (object o) => {
            L3_Debug.Log("エラーログの送信成功");

        }, () => {
            L3_Debug.Log("エラーログの送信失敗");

        });
    }

}
