// Build indices 1-40, the levels: one builder, the driving route's turn set by the index. The bus
// starts at the origin facing +z with the stop bay ahead (the station routes are in PlayUI).
using TurnTheGameOn.SimpleTrafficSystem;
using UnityEngine;

public static class Level
{
    public static readonly Vector3 Bay = new Vector3(0, 0, 60);

    public static Transform Pt(string name, Transform parent, Vector3 at)
    {
        var t = B.T(name, parent);
        t.position = at;
        return t;
    }

    // Four small trigger points inside the bus's outline when it stands in the bay.
    public static void Corners(string name, Transform bay)
    {
        for (int i = 0; i < 4; i++)
        {
            var c = B.Go(name, bay);
            c.transform.localPosition = new Vector3(i % 2 == 0 ? -0.8f : 0.8f, 0, i < 2 ? -4 : 4);
            B.Box(c, Vector3.one * 0.5f, true);
        }
    }

    public static void Build(int index)
    {
        var root = B.Add<LevelCtr>("LevelCtr").transform;
        B.T("Directional Light", root);
        Transform Trig(string name, Transform parent, Vector3 at, string sign = null)
        {
            var t = Pt(name, parent, at);
            B.Box(t.gameObject, new Vector3(8, 4, 4), true);
            if (sign != null) B.Txt("Sign", t, sign);
            return t;
        }

        // The driving route: 350 ahead from the bay, 250 to the side (right on odd indices, left on
        // even ones), 150 ahead to the end bay.
        float x = index % 2 == 1 ? 250 : -250, z = Bay.z + 350;
        Vector3[] pts = { Bay, new Vector3(0, 0, z), new Vector3(x, 0, z), new Vector3(x, 0, z + 150) };
        var path = B.T("path", root);
        for (int i = 0; i < pts.Length; i++) Pt("p", path, pts[i]).LookAt(pts[i] + (i < 3 ? pts[i + 1] - pts[i] : Vector3.forward));

        // Road rules along the first leg: speed bump, traffic light, speed camera, one-way zone.
        Trig("F_zuo", root, new Vector3(0, 0, 120), "减速带");
        var light = B.Add<Traffic_LightCtr>("TrafficLight", root);
        light.transform.position = new Vector3(0, 0, 200);
        Transform[] Lamp(string n, string text) => new[] { B.Txt(n, light.transform, text, false).transform };
        light.X_RedLight = Lamp("XRed", "红灯");
        light.X_YellowLight = Lamp("XYellow", "黄灯");
        light.X_GreenLight = Lamp("XGreen", "绿灯");
        light.Z_RedLight = Lamp("ZRed", "红灯");
        light.Z_YellowLight = Lamp("ZYellow", "黄灯");
        light.Z_GreenLight = Lamp("ZGreen", "绿灯");
        // Red-light zones: 0, 1 on the crossing road, 2 ahead of the bus, 3 the other way; RedA
        // before the stop line, its child RedB past it.
        Vector3[] zoneA = { new Vector3(-20, 0, 200), new Vector3(20, 0, 200), new Vector3(0, 0, 185), new Vector3(0, 0, 225) };
        light.stopChecks = B.Many(4, i =>
        {
            var a = Trig("RedA", light.transform, zoneA[i]);
            Trig("RedB", a, Vector3.Lerp(zoneA[i], light.transform.position, i < 2 ? 0.4f : 0.8f));
            return a.gameObject;
        });
        Trig("F_you", root, new Vector3(0, 0, 280), "限速60");
        var oneWay = Trig("F_nixing", root, new Vector3(0, 0, 345));
        Trig("C", oneWay, new Vector3(0, 0, 330));
        B.Txt("Sign", oneWay, "禁止逆行");

        // Service stops beside the road, and a barrier to run into.
        string[] stops = { "jiayouzhan", "xiuxiqu", "weixiu" };
        for (int i = 0; i < 3; i++)
            Trig(stops[i], B.T(new[] { "GasStation", "RestArea", "RepairShop" }[i], root), new Vector3(-30, 0, 150 + 90 * i));
        B.Box(Pt("Barrier", root, new Vector3(30, 0, 100)).gameObject, new Vector3(4, 4, 4));

        // The second leg: stop sign, toll gate, depot door, the outer-wall line.
        B.Txt("Sign", Trig("stop", root, new Vector3(x * 0.25f, 0, z)), "停", false);
        var toll = Trig("TollGate", root, new Vector3(x * 0.5f, 0, z), "收费站");
        toll.gameObject.AddComponent<Animator>();
        toll.gameObject.AddComponent<EtcDoorSet>();
        Trig("Door", root, new Vector3(x * 0.75f, 0, z)).gameObject.AddComponent<Animator>();
        Trig("Changcheng", root, new Vector3(x, 0, z + 60));

        // The end bay: where passengers walk to, the announcement marker, four end points.
        var end = Pt("EndBay", root, pts[3]);
        var walk = B.T("PeopleEndPos", end);
        for (int k = 0; k < 4; k++) Pt("e", walk, pts[3] + new Vector3(6, 0, 2 * k - 3));
        B.Txt("Marker", end, "终点站");
        Corners("EndCheckPoint", end);

        // Brake zones at the light and the toll gate, the traffic, the vehicle camera and scene manager.
        var zones = B.Add<RCC_AIBrakeZonesContainer>("RCC_AIBrakeZonesContainer", root);
        foreach (var at in new[] { light.transform.position, toll.position })
        {
            var zone = Pt("BrakeZone", zones.transform, at);
            zone.gameObject.AddComponent<RCC_AIBrakeZone>();
            B.Box(zone.gameObject, new Vector3(10, 4, 30), true);
            zones.brakeZones.Add(zone);
        }
        B.Add<AITrafficController>("AITrafficController", root);
        B.Add<Camera>("RCCCamera", root).gameObject.AddComponent<RCC_Camera>();
        B.Add<RCC_SceneManager>("RCC_SceneManager", root);
    }
}
