namespace CallaVio.UniCAE.Update
{
    /// <summary>
    /// Static front for the update check; every call goes to a ServiceUpdate created when the class
    /// is first used.
    /// </summary>
    public static class CAEUpdate
    {
        private static CAEIUpdate implement = new ServiceUpdate();

        public static void AutoUpdate()
        {
            implement.AutoUpdate();
        }
    }
}
