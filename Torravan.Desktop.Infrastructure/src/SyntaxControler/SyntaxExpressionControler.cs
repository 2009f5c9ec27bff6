/*
 * Checks that an expression is one or more parenthesized comparisons joined by operators, such as
 * "(a=1)AND(b=2)". Splitting the text on every comparator, operator and parenthesis gives the
 * operand list. The loop then walks the original text with the offset currentGlyph, consuming in
 * each pass an operator (skipped on the first pass), "(", an operand, a comparator, an operand and
 * ")", in that order. Any mismatch returns false, and so do an operand that the regular expression
 * matches, a null or empty expression, and any exception.
 */
using System;
using System.Text.RegularExpressions;

namespace Torravan.Desktop.Infrastructure.SyntaxControler
{
    public static class SyntaxExpressionControler
    {
        public static bool IsSyntaxExpressionCorrect(string[] sOperator, string[] sComparator, string regularExpressionForVariableAllow, string expression)
        {
            try
            {
                if (!String.IsNullOrEmpty(expression))
                {
                    int glyph = expression.Length;
                    int currentGlyph = 0;
                    string originalExpression = expression;

                    // Two extra slots hold the parentheses, which the split must also cut on so
                    // they never end up inside an operand.
                    string[] obAtoms = new string[sComparator.Length + sOperator.Length + 2];
                    //put sComparator in atom
                    int atomInder = 0;
                    foreach (string com in sComparator)
                    {
                        obAtoms[atomInder++] = com;
                    }

                    //put sOperator in atom
                    foreach (string ope in sOperator)
                    {
                        obAtoms[atomInder++] = ope;
                    }

                    obAtoms[atomInder++] = "(";
                    obAtoms[atomInder] = ")";

                    // Trace with comparator "=" and operator "AND": "(a=1)AND(b=2)" splits into
                    // "a", "1", "b", "2", and indexLocal moves through them in that order as the
                    // walk consumes each one.
                    string[] cutExpression = expression.Split(obAtoms, StringSplitOptions.RemoveEmptyEntries);

                    int indexLocal = 0;
                    bool isFirstRun = true;

                    // Each step advances only by the length of the text it matched, so the loop
                    // ends exactly at the end of the string; leftover text after a ")" starts
                    // another pass that must begin with an operator. In the trace the offset is 5
                    // after the first group and 13, the full length, after the second.
                    while (currentGlyph < glyph)
                    {
                        expression = originalExpression.Remove(0, currentGlyph);
                        if (!isFirstRun)
                        {
                            bool isOpetatorFound = false;
                            // The first operator in array order that prefixes the remainder is
                            // consumed, so list order decides between tokens sharing a prefix; the
                            // comparator search below works the same way.
                            foreach (string ope in sOperator)
                            {
                                if (expression.StartsWith(ope))
                                {
                                    isOpetatorFound = true;
                                    currentGlyph += ope.Length;
                                    break;
                                }
                            }

                            if (!isOpetatorFound)
                            {
                                return false;
                            }
                        }

                        isFirstRun = false;
                        expression = originalExpression.Remove(0, currentGlyph);
                        if (expression.StartsWith("("))
                        {
                            currentGlyph += "(".Length;
                        }
                        else
                        {
                            return false;
                        }

                        expression = originalExpression.Remove(0, currentGlyph);
                        // The operand must sit exactly at the current offset, and it passes only
                        // when the regular expression does not match it, so the pattern describes
                        // what an operand may not contain.
                        if (expression.StartsWith(cutExpression[indexLocal]))
                        {
                            var regex = new Regex(regularExpressionForVariableAllow);
                            if (!regex.IsMatch(cutExpression[indexLocal]))
                            {
                                currentGlyph += cutExpression[indexLocal].Length;
                                indexLocal++;
                            }
                            else
                            {
                                return false;
                            }
                        }
                        else
                        {
                            return false;
                        }

                        expression = originalExpression.Remove(0, currentGlyph);

                        bool isSeparatorFound = false;
                        foreach (string separ in sComparator)
                        {
                            if (expression.StartsWith(separ))
                            {
                                isSeparatorFound = true;
                                currentGlyph += separ.Length;
                                break;
                            }
                        }

                        if (!isSeparatorFound)
                        {
                            return false;
                        }

                        expression = originalExpression.Remove(0, currentGlyph);
                        // "(a=)" splits into only "a", so indexing the second operand here throws
                        // and the catch returns false.
                        if (expression.StartsWith(cutExpression[indexLocal]))
                        {
                            var regex = new Regex(regularExpressionForVariableAllow);
                            if (!regex.IsMatch(cutExpression[indexLocal]))
                            {
                                currentGlyph += cutExpression[indexLocal].Length;
                                indexLocal++;
                            }
                            else
                            {
                                return false;
                            }
                        }
                        else
                        {
                            return false;
                        }

                        expression = originalExpression.Remove(0, currentGlyph);
                        if (expression.StartsWith(")"))
                        {
                            currentGlyph += ")".Length;
                        }
                        else
                        {
                            return false;
                        }
                    }

                    return true;
                }
            }
            catch (Exception)
            {
                return false;
            }

            // Reached only for a null or empty expression.
            return false;
        }
    }
}
