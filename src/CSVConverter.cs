/*
 * Converts tab-separated log lines into CSV rows of exactly seven columns. Lines are concatenated
 * into one record until it has at least seven fields and the next line contains a tab. Surplus
 * fields are merged into the seventh, and each field is quote-escaped.
 */
using System;
using System.Collections.Generic;
using System.Text.RegularExpressions;

namespace TweenLog2CSV {
    public static class CSVConverter {
        public static string[] ToCSV(string[] log) {
            List<string> csv_strings = new List<string>();
            int idx = 0;
            string current = "";

            // Matches a tab, a "dd-dd-dd dd:dd:dd" timestamp and a tab.
            Regex regex = new Regex("\\t\\d\\d\\-\\d\\d\\-\\d\\d \\d\\d\\:\\d\\d:\\d\\d\\t");

            while(idx < log.Length) {
                // Lines are appended without a separator, so line breaks inside a record are lost.
                current += log[idx++];

                //日時の前にある列に含まれるタブをスペースに置換する
                var m = regex.Match(current);
                if(m.Success) {
                    // For "a\tb\tc\t12-01-02 03:04:05\t…", name is "a\t" and "b\tc" becomes "b c".
                    var textStart = current.IndexOf('\t') + 1;
                    var name = current.Substring(0, textStart);
                    var text = current.Substring(textStart, m.Index - textStart);
                    current = name + text.Replace('\t', ' ') + current.Substring(m.Index);
                }

                var s = current.Split('\t');

                if(idx < log.Length) {
                    //行内にタブが6つ未満の場合、この行は終了せずに次に進む
                    if(s.Length < 7) {
                        continue;
                    }
                    //次の行にタブが存在しない場合、この行は終了せずに次に進む
                    if(log[idx].Split('\t').Length == 1)
                        continue;
                }
                current = "";

                try {
                    // Any parse failure here, including too few fields, becomes a FormatException
                    // that lists the record's fields.
                    System.Convert.ToInt32(s[4]);
                }
                catch(Exception) {
                    throw new FormatException("Tweenのログではありません\r\n" + string.Join(",", s));
                }

                //列の数を7つに限定する（本文にタブが含まれていた場合スペースが入る）
                for(int i = 7; i < s.Length; i++) {
                    s[6] = s[6] + " " + s[i];
                }

                //各カラムに含まれる改行以外の特殊文字をエスケープ
                for(int i = 0; i < 7; i++) {
                    var tmp = s[i];

                    //各列の最初に"がある場合、エスケープ処理は行わない
                    if(!tmp.StartsWith("\""))
                    {
                        tmp = tmp.Replace("\"", "\"\"");
                        // After doubling, a quote remains only if the original had one.
                        if(tmp.Contains("\"") || tmp.Contains(",")) {
                            tmp = "\"" + tmp + "\"";
                        }
                        s[i] = tmp;
                    }
                }
                csv_strings.Add(string.Join(",", s, 0, 7));
            }

            return csv_strings.ToArray();
        }
    }
}
