/*
 * Loads the ban words once, from one of two resources chosen by the gapp mode flag, then trims
 * them, drops duplicates and blanks, and sorts them longest first. GenHarmoniousWord finds ban
 * words in a copy of the text with spaces and asterisks removed, then masks each one in the
 * original text.
 */
using System;
using System.Collections.Generic;
using System.Text;
using System.Text.RegularExpressions;

namespace Logic {
public class BanWordM {
    static string[] ignoreChars = new string[]{" ", "*"}; //need to ignore space
    static List<string> banWords = new List<string>();

    static BanWordM() {
        var words = (OptionM.gappMode) ? FileUtil2.ReadResourceLines("etc/game/ban_words_gapp") : FileUtil2.ReadResourceLines("etc/game/ban_words");

        foreach (var it in words) {
            var word = it.Trim();
            
            if (banWords.Contains(word)) continue;
            if (word.Length <= 0) continue;
            
            banWords.Add(word);
        }
        
        // longger word first
        banWords.Sort ((string x, string y)=> {
            // A descending length order means that for "abc" and "ab", "abc" is masked whole
            // instead of leaving "**c".
            return y.Length - x.Length;
        });
    }
    
    public static bool IsBandWord(string word) {
        return banWords.Contains(word);
    }
    
    public static string CleanBySingleBanWord(string rawWord, string ban) {
        var workingWord = rawWord;
        var sb = new StringBuilder();
        
        foreach (var ch in ban.ToCharArray()) {
            sb.Append(Regex.Escape(ch.ToString()));
            // Each escaped letter may be followed by any run of spaces or asterisks, so "b a*n"
            // matches the ban word "ban", trailing spaces included.
            sb.Append(@"[ \*]*");
        }
        
        var pattern = sb.ToString();
        
        for (var m = Regex.Match(workingWord, pattern); m.Success; m = m.NextMatch()) {
            if (m.Value.Length > 0) {
                // Replace swaps every copy of the matched text in the string with two asterisks,
                // not just the copy at this match.
                workingWord = workingWord.Replace(m.Value, "**");
            }
        }
        
        return workingWord;
    }
    
    public static string GenHarmoniousWord(string rawWord) {
        
        var workingWord = rawWord;
        var cleanWord = rawWord;
        
        foreach (var ignoreChar in ignoreChars) {
            // Spaces and asterisks are removed only for detection; the returned text is built from
            // rawWord.
            workingWord = workingWord.Replace(ignoreChar, string.Empty);
        }
        
        foreach (var band in banWords) {
            if (!workingWord.Contains(band)) continue;        
            
            // clean "cleanWord[ \*]*b[ \*]*a[ \*]*n[ \*]*"
            cleanWord = CleanBySingleBanWord(cleanWord, band);
        }
        return cleanWord;
    }
}
}
