namespace LControl
{
    public class Wildcard
    {
        /// <summary>
        /// Matches str against Pattern where '*' spans any run, '#' one digit, '?' one ASCII
        /// letter; ASCII letters match case-insensitively. Example: "a1B" matches "?#b".
        /// </summary>
        public static bool CompareString(string str, string Pattern)
        {
            int index = 0;
            int patternIndex = 0;
            while ((index < str.Length) && (patternIndex < Pattern.Length))
            {
                if (Pattern[patternIndex] == '*')
                {
                    int nextIndex = patternIndex + 1;
                    // Consecutive stars behave as one.
                    while ((nextIndex < Pattern.Length) && (Pattern[nextIndex] == '*'))
                    {
                        nextIndex++;
                    }
                    // A trailing star accepts whatever remains.
                    if (nextIndex == Pattern.Length)
                    {
                        return true;
                    }
                    // The star takes the shortest run after which the rest of the pattern matches;
                    // "abcbd" against "*bd" passes over the first 'b'.
                    while (index < str.Length)
                    {
                        if (CompareString(str.Substring(index), Pattern.Substring(nextIndex)))
                        {
                            return true;
                        }
                        index++;
                    }
                    return false;
                }
                if (!CompareChar(str[index++], Pattern[patternIndex++]))
                {
                    return false;
                }
            }
            // Stars left once the string is used up match the empty run; "ab" matches "ab*".
            while ((patternIndex < Pattern.Length) && (Pattern[patternIndex] == '*'))
            {
                patternIndex++;
            }
            if ((index == str.Length) && (patternIndex == Pattern.Length))
            {
                return true;
            }
            return false;
        }

        private static bool CompareChar(char c, char cp)
        {
            switch (cp)
            {
                case '#':
                    if ((c >= '0') && (c <= '9'))
                    {
                        break;
                    }
                    return false;

                case '?':
                    if (((c < 'a') || (c > 'z')) && ((c < 'A') || (c > 'Z')))
                    {
                        return false;
                    }
                    break;

                default:
                    // 'a' - 'A' is the lower/upper case distance, so 'a' matches 'A' and 'A'
                    // matches 'a'.
                    if (((c != cp) && (((c < 'a') || (c > 'z')) || (c != (cp + 'a') - 'A'))) && (((c < 'A') || (c > 'Z')) || (cp != (c + 'a') - 'A')))
                    {
                        return false;
                    }
                    break;
            }
            return true;
        }
    }
}
