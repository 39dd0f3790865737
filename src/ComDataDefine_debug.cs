using UnityEngine;

/// <summary>
/// デバッグ　HTTP送信データ
/// </summary>
public class HttpSendData_debug_DebugProcess : HttpSendDataBase {
    /// <summary>
    /// Operation code selecting the debug process.
    /// </summary>
    public int ope;
}

/// <summary>
/// デバッグ　HTTP受信データ
/// </summary>
public class HttpRecvData_debug_DebugProcess : HttpRecvDataBase {
}
