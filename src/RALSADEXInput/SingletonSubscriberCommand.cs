/*
 * Base for commands where only the most recent instance of T stays subscribed: Do unsubscribes the
 * previous instance before this one subscribes.
 */
namespace RALSADEXInput
{
    public abstract class SingletonSubscriberCommand<T> : Command where T : SingletonSubscriberCommand<T>
    {
        private static T instance;
        protected abstract void Subscribe();
        protected abstract void Unsubscribe();

        public sealed override void Do()
        {
            if (instance != null)
            {
                instance.Unsubscribe();
            }
            // The cast holds because T is constrained to the deriving type.
            instance = (T)this;
            Subscribe();
            isDone = true;
        }
    }
}
