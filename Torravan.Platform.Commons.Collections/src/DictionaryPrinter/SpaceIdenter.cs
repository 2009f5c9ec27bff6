/*
 * Writes indentation as spaces: the current level times the width per level. Callers raise and
 * lower the level as they enter and leave nested dictionaries, and Clone keeps the width but
 * starts the level at zero.
 */
using System;
using Torravan.Platform.Commons.Collections.Filters;
using System.Text;

namespace Torravan.Platform.Commons.Collections.DictionaryPrinter
{
    internal class SpaceIdenter : IKeyValueIndenter, ICloneable
    {
        private int _currentIdent;
        /// <summary>
        /// Read at construction, so later changes to SpacesIndent do not affect existing indenters.
        /// </summary>
        private readonly int _spaces = DictionaryPrinter.SpacesIndent;

        public SpaceIdenter()
        {
        }

        public SpaceIdenter(int spaces)
        {
            _spaces = Math.Max(0, spaces);
        }

        public int IncreaseIndent()
        {
            return ++_currentIdent;
        }

        public int DecreaseIndent()
        {
            // Never goes below zero.
            return (_currentIdent > 0) ? --_currentIdent : _currentIdent;
        }

        public void AppendIndent(StringBuilder buf)
        {
            // Level 2 with width 4 gives 8 spaces.
            var space = _currentIdent * _spaces;
            if (space > 0) buf.Append(new string(' ', space));
        }

        public object Clone()
        {
            return new SpaceIdenter(_spaces);
        }

    }

}
