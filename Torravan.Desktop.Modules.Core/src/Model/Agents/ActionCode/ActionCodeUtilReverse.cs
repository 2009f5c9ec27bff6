/*
 * Holds one action code's expected key and value, used to match received data back to its name.
 */
namespace Torravan.Desktop.Modules.Core.Model.Agents.ActionCode
{
    internal class ActionCodeUtilReverse: IActionCodeUtilReverse
    {
        public string Key { get; set; }


        public object Value { get; set; }


        public string Code { get; set; }


        public string Name { get; set; }
    }
}
