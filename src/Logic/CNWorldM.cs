/*
 * Reports whether a string contains any character in the CJK range U+4E00 to U+9FA5.
 */
using System.Text.RegularExpressions;

namespace Logic {
public class CNWorldM {
    public static bool IsCNWorld(string str) {
        Regex rx = new Regex(@"[\u4e00-\u9fa5]");
        return rx.IsMatch(str);
    }
}
}
