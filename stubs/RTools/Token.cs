// Stand-in for the outside RTools.Util tokenizer library (not served): only the Token base
// class that the project's CharToken derives from, with the members it uses.
namespace RTools.Util
{
    /// <summary>
    /// Base class of a token read at a given line; the token's value is held in <see cref="obj"/>.
    /// </summary>
    public abstract class Token
    {
        protected object obj;

        protected Token(int line)
        {
        }

        public object Object
        {
            get { return obj; }
        }

        public virtual string StringValue
        {
            get { return obj == null ? string.Empty : obj.ToString(); }
        }

        public virtual string ToDebugString()
        {
            return string.Format("{0}: {1}", GetType().Name, StringValue);
        }
    }
}
