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
            CachedObjectBase cachedObject = SimulationManager.Instance.sceneRoot.GetCachedObject(id, out bool found);
            if (!found)
            {
                SendLogMessages.LogError("Could not find object in cache with ID: " + id.ToString(), GetType());
            }
            else if (!(cachedObject is T))
            {
                SendLogMessages.LogError("Object " + id.ToString() + " is of type " + cachedObject.GetType() + ", not " + typeof(T).Name, GetType());
            }
            else
            {
                DoType((T)cachedObject);
            }
            isDone = true;
        }
    }
}
