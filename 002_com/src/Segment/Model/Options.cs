namespace Segment.Model
{
    /// <summary>
    /// What goes with an action beside its own fields: the anonymous id and the context.
    /// </summary>
    public class Options
    {
        internal string AnonymousId { get; private set; }

        internal Context Context { get; private set; }

        public Options SetAnonymousId(string anonymousId)
        {
            AnonymousId = anonymousId;
            return this;
        }

        public Options SetContext(Context context)
        {
            Context = context;
            return this;
        }
    }
}
