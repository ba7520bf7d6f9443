namespace RALSADEXInput
{
    /// <summary>
    /// Sets a global flag. The last command of each type that was sent holds the value; until one
    /// is sent, the flag has its default value.
    /// </summary>
    public abstract class GlobalBooleanCommand<T> : Command where T : GlobalBooleanCommand<T>, new()
    {
        private static T instance;

        public bool value = true;

        public static T Instance
        {
            get
            {
                if (instance == null)
                {
                    instance = new T();
                }
                return instance;
            }
        }

        public override void Do()
        {
            instance = (T)this;
            isDone = true;
        }
    }
}
