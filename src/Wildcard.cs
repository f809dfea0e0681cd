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
                    // Jumps to the first occurrence of the char after the star, with no
                    // backtracking; "abcbd" against "*bd" fails because the first 'b' is taken.
                    while (index < str.Length)
                    {
                        if (CompareChar(str[index], Pattern[nextIndex]))
                        {
                            break;
                        }
                        index++;
                    }
                    if (index == str.Length)
                    {
                        return false;
                    }
                    // Consumes both the star's following pattern char and the matched string char.
                    patternIndex = nextIndex + 1;
                    index++;
                    continue;
                }
                if (!CompareChar(str[index++], Pattern[patternIndex++]))
                {
                    return false;
                }
            }
            // Both sides must be used up; "ab" against "ab*" is false since the star is never
            // reached.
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
                    // 0x61 - 0x41 is the lower/upper case distance, so 'a' matches 'A' and 'A'
                    // matches 'a'.
                    if (((c != cp) && (((c < 'a') || (c > 'z')) || (c != (cp + 0x61) - 0x41))) && (((c < 'A') || (c > 'Z')) || (cp != (c + 0x61) - 0x41)))
                    {
                        return false;
                    }
                    break;
            }
            return true;
        }
    }
}
