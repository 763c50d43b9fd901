public static class Level { public static void Build(int index) { } }
