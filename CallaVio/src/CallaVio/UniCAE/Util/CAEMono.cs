namespace CallaVio.UniCAE.Util
{
    /// <summary>
    /// One registered instance per type T, which any object reads through CAEMono&lt;T&gt;.Obj.
    /// </summary>
    public static class CAEMono<T>
    {
        public static T Obj { get; set; }
    }
}
