namespace RTools.Util {
    /// <summary>
    /// Represents a single character token.
    /// </summary>
    internal class CharToken : Token {
        /// <summary>
        /// Sole constructor.
        /// </summary>
        /// <param name="s">String from which only first character will be taken.</param>
        /// <param name="line">Line where the character was read.</param>
        public CharToken(string s, int line)
            : base(line) {
            // Only the first character of s is kept. An empty string leaves obj unset here.
            if (s.Length > 0) {
                obj = s[0];
            }
        }
        /// <summary>
        /// Tokens built with this constructor report line 0.
        /// </summary>
        public CharToken(char c)
            : base(0) {
            obj = c;
        }
        public CharToken(char c, int line)
            : base(line) {
            obj = c;
        }
        /// <summary>
        /// Debug representation of the token.
        /// </summary>
        /// <returns>Debug string.</returns>
        public override string ToDebugString() {
            return string.Format("CharToken: {0}", (char)obj);
        }
        /// <summary>
        /// String representation of the token.
        /// </summary>
        /// <returns>String token</returns>
        public override string ToString() {
            return string.Format("{0}", (char)obj);
        }
        /// <summary>
        /// Computes hash code.
        /// </summary>
        /// <returns>Hash code for the token</returns>
        public override int GetHashCode() {
            // Hashes the one-character string, so tokens holding the same character get the same
            // hash, as Equals requires.
            return ToString().GetHashCode();
        }

        /// <summary>
        /// Returns string value of the token.
        /// </summary>
        public override string StringValue {
            get {
                return string.Format("{0}", (char)obj);
            }
        }

        /// <summary>
        /// <see cref="object.Equals(object)">Object.Equals</see>
        /// </summary>
        public override bool Equals(object other) {
            if (other == null) {
                return false;
            }
            // The runtime types must match exactly, so a subclass token never equals a CharToken
            // with the same character.
            if (!GetType().Equals(other.GetType())) {
                return false;
            }
            // A token with no character equals nothing, not even itself.
            if (obj == null || ((CharToken)other).obj == null) {
                return false;
            }
            if (((char)obj).Equals((char)(((CharToken)other).Object))) {
                return true;
            }

            return false;
        }
    }
}
