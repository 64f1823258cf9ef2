using System;
using System.Text;

namespace TweenLog2CSV {
    class Program {
        static void Main(string[] args) {
            for(int i = 0; i < args.Length; i++) {
                try {
                    //ファイル読み込み
                    var log = System.IO.File.ReadAllLines(args[i], Encoding.UTF8);

                    //変換処理
                    var csv = CSVConverter.ToCSV(log);

                    //ファイル出力
                    System.IO.File.WriteAllLines(args[i] + ".csv", csv, System.Text.Encoding.Default);
                }
                catch(Exception e) {
                    // Each failure is added to error.log, so every failed file's error remains,
                    // and later files still get processed.
                    System.IO.File.AppendAllText("error.log", e.Message + Environment.NewLine);
                }
            }
        }
    }
}
