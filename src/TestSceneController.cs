/*
 * Test scene that sends one FunDoorGameRequest for the "fruit" game on start. It logs either the
 * HTTP status code and body text, or the error data.
 */
using UnityEngine;
using Scripts.Slots.Fun.Server;
using Scripts.Slots.Fun.Server.http.impl;
using Server.Request;
using Server.Response;
using Server.Response.Spin;
using Server.Response.Status;
using Server.Response.User;

public class TestSceneController : MonoBehaviour
{
	// Use this for initialization
	void Start () {
        LogUtil.D("requet was sent.");

        // BetLine 2 and LinesCount 3 are set through the object initializer. OnSuccess is static
        // and touches no component state.
        FunSlotsServerClient.Instance.SendRequest(new FunDoorGameRequest("fruit") { BetLine = 2, LinesCount = 3 }, OnSuccess,
														(errorData) => {  LogUtil.D("errorData = " + errorData); });
	}
	
	// Update is called once per frame
	void Update () {
	
	}

    static void OnSuccess(Server.http.IHttpResponse response)
    {
        LogUtil.D("on success");
        LogUtil.D("status code = " + response.GetStatusCode());
        LogUtil.D("BodyAsText = " + response.GetBodyAsText());
    }
}
