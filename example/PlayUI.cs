using UnityEngine;
// Placeholder until written: the PlayUI prefab (a template outside the scenes).
public static class PlayUI { static Transform prefab; public static Transform Prefab() => prefab ??= EngineHost.Prefab(new GameObject("PlayUI").transform); }
