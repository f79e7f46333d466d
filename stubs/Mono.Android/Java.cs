// Stand-in for Mono.Android's Java.Lang.Object and Java.Util.UUID: the members the Android drivers call.
using System;

namespace Java.Lang
{
    /// <summary>The base of every Java peer; here it holds nothing to release.</summary>
    public class Object : IDisposable
    {
        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }

        protected virtual void Dispose(bool disposing)
        {
        }
    }
}

namespace Java.Util
{
    public sealed class UUID : Java.Lang.Object
    {
        readonly Guid uuid;

        internal UUID(Guid uuid)
        {
            this.uuid = uuid;
        }

        internal Guid Guid { get { return uuid; } }

        /// <summary>Takes the 36-character hyphenated form.</summary>
        public static UUID FromString(string name)
        {
            return new UUID(Guid.ParseExact(name, "d"));
        }

        /// <summary>36 lower-case hex characters with hyphens, as Java prints it.</summary>
        public override string ToString()
        {
            return uuid.ToString("d");
        }
    }
}
