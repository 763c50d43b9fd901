public static class StartScene { public static void Build() { } }
