// PrefabsClone with the show point and the 15 buses, as the main menu scene holds them.
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Builds the PrefabsClone object with the show point, the PlayUI prefab and fifteen inactive buses
/// under it.
/// </summary>
public static class Cars
{
    /// <summary>
    /// Car reads one body material name per bus index as Bodies[i], so the list must cover every
    /// index Build passes.
    /// </summary>
    static readonly string[] Bodies = "M_jianghuai_body,M_Minibus_BODY,M_VW_body_1,minivan_body,T_bashu_04_body,M_K9_1,M_yutong_body,BK652,opalin_0,opalin_0,M_yutong_body,opalin_0,opalin_0,opalin_0,opalin_0".Split(',');
    static Texture[] skins;

    public static PrefabsClone Build()
    {
        var pc = B.Add<PrefabsClone>("PrefabsClone");
        pc.CarShowPoint = B.T("CarShowPoint", pc.transform);
        pc.PlayUI = PlayUI.Prefab();
        // Built only on the first Build. Every bus of every later build shares this same
        // 13-texture array.
        skins ??= B.Many(13, i => new Texture { name = "busSkin" + i });
        pc.Cars = B.Many(15, i => Car(i, pc.transform));
        return pc;
    }

    // One bus: driving parts off until PlayerCtr.CarActive turns them on in a level.
    static Transform Car(int i, Transform parent)
    {
        // The bus root starts inactive, as do its carBody and every luggage object.
        var t = B.T("Bus_" + i, parent, false);
        var p = t.gameObject.AddComponent<PlayerCtr>();
        p.trig = t.gameObject.AddComponent<Rigidbody>();
        var rcc = t.gameObject.AddComponent<RCC_CarControllerV3>();
        rcc.enabled = false;
        t.gameObject.AddComponent<RCC_DashboardObjects>().enabled = false;
        t.gameObject.AddComponent<BusCheck>().enabled = false;
        p.carBody = B.T("carBody", t, false);
        B.Box(p.carBody.gameObject, new Vector3(2.6f, 3, 11));
        // Wheels sit 0.5 up, 1 to each side and 3.5 fore or aft of the root, so the front pair is
        // at positive z.
        WheelCollider W(string n, float x, float z) { var w = B.Add<WheelCollider>(n, t); w.transform.localPosition = new Vector3(x, 0.5f, z); return w; }
        rcc.FrontLeftWheelCollider = W("FLWheel", -1, 3.5f);
        rcc.FrontRightWheelCollider = W("FRWheel", 1, 3.5f);
        rcc.RearLeftWheelCollider = W("RLWheel", -1, -3.5f);
        rcc.RearRightWheelCollider = W("RRWheel", 1, -3.5f);

        // Dashboard lamps and switches, company logo and name on the body.
        var dash = B.Go("Dashboard", t, true, true).transform;
        p.FuelIcon = B.Img("fuel", dash);
        p.Lights = B.Img("lights", dash);
        p.Park2 = B.Img("battery", dash);
        p.wiper = B.Img("wiper", dash);
        p.LeftSignal = B.Add<Animator>("leftSignal", dash);
        p.RightSignal = B.Add<Animator>("rightSignal", dash);
        p.Hazard = B.Add<Animator>("hazard", dash);
        var logo = B.Go("Logo", t, true, true).transform;
        p.cmpImg = new[] { B.Img("cmpLogo", logo) };
        p.cmpname = new[] { B.Txt("cmpName", logo) };
        // Index k picks the name, so car_anis holds the wiper, light, door and park animators in
        // that order.
        p.car_anis = B.Many(4, k => B.Add<Animator>(new[] { "wiperAni", "lightAni", "doorAni", "parkAni" }[k], t));
        p.soundplay = B.Add<AudioSource>("soundplay", t);
        p.carSounds = B.Go("All Audio Sources", t);

        // Passengers: the walk from the door, seats (one slot each) and luggage.
        p.wait_peoplePath = B.T("PeoplePath", t);
        float[] px = { 3, 2, 1.2f, 0.5f, 0 };
        // Five path points from the door inwards. For example, k = 0 is at (3, 0, 3), k = 3 at
        // (0.5, 1, 3) and k = 4 at (0, 1, 2), so the first three are on the ground and the last
        // two a step up.
        for (int k = 0; k < 5; k++) B.T("p" + k, p.wait_peoplePath).localPosition = new Vector3(px[k], k < 3 ? 0 : 1, k < 4 ? 3 : 2);
        p.Seats = B.T("Seats", t);
        p.Luggages = B.T("Luggages", t);
        for (int k = 0; k < 10; k++)
        {
            var seat = B.T("seat" + k, p.Seats);
            // Seats go two per row, left for even k and right for odd, with rows 0.9 apart by
            // integer division. Seat 0 is at (-0.8, 1, 1), seat 3 at (0.8, 1, 0.1) and seat 9 at
            // (0.8, 1, -2.6).
            seat.localPosition = new Vector3(k % 2 == 0 ? -0.8f : 0.8f, 1, 1 - k / 2 * 0.9f);
            B.T("slot", seat);
            // Each seat gets one hidden luggage object with the same index as the seat.
            B.Go("luggage" + k, p.Luggages, false);
        }
        var co = B.Add<Animator>("copilotDoor", t);
        p.copilot = B.Add<Animator>("copilot", co.transform).transform;
        p.copilotSeats = B.T("copilotSeats", t);

        // Plates, the body's materials (named as PlayerCtr matches them) and skins.
        p.carID = new[] { B.Add<TextMesh>("plateFront", t), B.Add<TextMesh>("plateBack", t) };
        var no = B.Add<CarNbCtr>("busNo", t);
        // The bus number's TextMesh sits on the same object as its CarNbCtr.
        no.noText = new[] { no.gameObject.AddComponent<TextMesh>() };
        var body = B.Add<MeshRenderer>("body", t);
        // Slot 0 holds the body material named for this bus and slot 1 the glass.
        body.sharedMaterials = new[] { new Material { name = Bodies[i] }, new Material { name = "glass" } };
        p.carbodymr = new[] { body };
        p.busSkin = skins;
        p.defColor = Color.white;
        return t;
    }
}
