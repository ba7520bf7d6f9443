using RALSADEX;

namespace RALSADEXInput
{
    /// <summary>
    /// Base for commands that act on one cached object of type T; the command is marked done even
    /// when the lookup fails.
    /// </summary>
    public abstract class ObjectTypeCommand<T> : Command where T : CachedObjectBase
    {
        public int id;

        protected abstract void DoType(T co);

        public override void Do()
        {
            CachedObjectBase cValue = SimulationManager.Instance.sceneRoot.GetCachedObject(id, out bool hasValue);
            if (!hasValue)
            {
                SendLogMessages.LogError("Could not find object in cache with ID: " + id.ToString(), GetType());
            }
            else if (!(cValue is T))
            {
                SendLogMessages.LogError("Object " + id.ToString() + " is of type " + cValue.GetType() + ", not " + typeof(T).Name, GetType());
            }
            else
            {
                DoType((T)cValue);
            }
            isDone = true;
        }
    }
}
