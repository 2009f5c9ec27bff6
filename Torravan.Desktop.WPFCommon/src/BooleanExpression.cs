/*
 * Evaluates a small boolean formula over a multi-binding's bool values, so XAML can combine
 * several flags into one. The converter parameter holds the formula: digits 0–9 index into values,
 * '+' means AND, '|' means OR, '!' negates and parentheses group. Operators apply strictly left to
 * right, with no precedence. An operator stack, plus a stack of saved outer results, lets each
 * parenthesised group fold into the result outside it when ')' is reached. Malformed input yields
 * false, except a digit beyond the values array.
 */
using System;
using System.Collections.Generic;
using System.Windows.Data;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Ink;
using System.Windows.Media.Animation;
using System.Collections;

namespace Torravan.Desktop.WPFCommon
{
        #region DoMorgan Converters (common to all modules)
        public class BooleanExpression : IMultiValueConverter
        {
            #region IMultiValueConverter Members

            public object Convert(object[] values, Type targetType, object parameter, System.Globalization.CultureInfo culture)
            {
                if (values != null && parameter != null && parameter is string)
                {
                    string expression = parameter as string;
                    int length = expression.Length;
                    // Every bound value must be a bool; one non-bool, such as a null, makes the
                    // whole result false.
                    foreach (object o in values)
                    {
                        if (!(o is bool))
                            return false;
                    }

                    // result is the running value of the current group and stays null until its
                    // first operand. boolStack saves the outer result at each '('. operatorStack
                    // holds pending operators, including the one written before a '('.
                    object result = null;
                    object currBool = null;
                    Stack boolStack = new Stack();
                    Stack operatorStack = new Stack();
                    object operatorItem = null;
                    // '!' stays in effect until the next '+' or '|', so in "!0+1" only operand 0
                    // is negated, and "!(0+1)" negates only 0.
                    bool not = false;
                    for (int i = 0; i < length; i++)
                    {
                        switch (expression[i])
                        {
                            case '(':
                                // Save the outer result and start the group empty; the operator
                                // written before '(' waits on operatorStack until the matching
                                // ')'.
                                boolStack.Push(result);

                                result = null;
                                break;
                            case '!':
                                not = true;
                                break;
                            case ')':
                                // Fold the finished group into the saved outer result using the
                                // operator pending from before '('. If the group opened the
                                // expression, the popped value is null and the group's result
                                // simply stays as the running result. Example with values
                                // {true,false,true} and "0+(1|2)": the group gives false||true =
                                // true, then ')' pops true and '&', giving true && true = true.
                                if (boolStack.Count != 0 && (currBool = boolStack.Pop()) != null && result != null && operatorStack.Count != 0)
                                {
                                    operatorItem = operatorStack.Pop();

                                    if (operatorItem == "&")
                                    {
                                        result = ((bool)result && (bool)currBool);
                                    }
                                    else if (operatorItem == "|")
                                    {
                                        result = ((bool)result || (bool)currBool);
                                    }

                                    currBool = null;
                                    operatorItem = null;
                                }
                                break;
                            case '+':
                                not = false;
                                operatorStack.Push("&");
                                break;
                            case '|':
                                not = false;
                                operatorStack.Push("|");
                                break;
                            case '0':
                            case '1':
                            case '2':
                            case '3':
                            case '4':
                            case '5':
                            case '6':
                            case '7':
                            case '8':
                            case '9':
                                // Each single digit is an index into values, so at most ten inputs
                                // can be addressed; a digit past the end of values throws.
                                currBool = values[Int32.Parse(expression[i].ToString())];
                                if (not)
                                    currBool = (!(bool)currBool);
                                // When there is a prior operand and a pending operator, combine
                                // them at once, giving left-to-right evaluation: "0|1+2" means
                                // (0|1)+2. The first operand of a group just becomes result.
                                if (result != null && currBool != null && operatorStack.Count != 0)
                                {
                                    operatorItem = operatorStack.Pop();
                                    if (operatorItem == "&")
                                    {
                                        result = ((bool)result && (bool)currBool);
                                    }
                                    else if (operatorItem == "|")
                                    {
                                        result = ((bool)result || (bool)currBool);
                                    }
                                }
                                else if (currBool != null)
                                {
                                    result = ((bool)currBool);
                                }
                                currBool = null;
                                operatorItem = null;
                                break;
                            // Any other character, spaces included, rejects the whole expression.
                            default:                                
                                return false;                                
                        }
                    }

                    // An empty expression, or one with no digits, leaves result null and falls
                    // through to false.
                    if (result is bool)
                    {
                        return result;
                    }
                }

                return false;
            }

            /// <summary>
            /// Only one-way use is supported; nothing is produced back.
            /// </summary>
            public object[] ConvertBack(object value, Type[] targetTypes, object parameter, System.Globalization.CultureInfo culture)
            {
                return null;
            }

            #endregion
        }
        #endregion DoMorgan Converters
}
