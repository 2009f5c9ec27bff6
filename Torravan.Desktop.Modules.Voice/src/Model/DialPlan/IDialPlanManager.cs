/*
 * Dial plan contracts: the manager turns a destination into the string to dial, each rule exposes
 * its name, pattern, digits and validity, and a dial number applies a translation to a source
 * string.
 */
using System;

namespace Torravan.Desktop.Modules.Voice.Model.DialPlan
{
	public interface IDialPlanManager
	{
        String ResolveDestination(String destination);
	}

    public interface IDialPlanRule
    {
        string Name { get; set; }
        string Rule { get; }
        string Value { get; set; }

        string ToString();

        string Pattern { get; }
        string Digits { get; }

        Boolean IsValided { get; }
    }

    public interface IDialNumber
    {
        string TranslateDialNumber(string source, string translation);

        string ToString();
    }
}
