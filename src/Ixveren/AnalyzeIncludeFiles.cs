/*
 * Computes the newest write time across a source file and every file it reaches through quoted
 * #include lines. analyze caches each file's include map, and getLastWriteTime recurses over that
 * map and caches one time per path, so neither one reflects later changes on disk.
 */
using System.Collections.Generic;
using System.IO;



namespace Ixveren
{
    class AnalyzeIncludeFiles
    {
        Dictionary<string,Dictionary<int,string>> cache = new Dictionary<string, Dictionary<int, string>>();
        Dictionary<string, System.DateTime> lastWriteTimes = new Dictionary<string, System.DateTime>();

        /// <summary>
        /// return map whose keys are the lines which include file and values are includable files.
        /// </summary>
        /// <param name="path">The analyzed file</param>
        /// <returns>Includable files</returns>
        public Dictionary<int,string> analyze(string path)
        {
            if (!cache.ContainsKey(path))
            {
                cache[path] = new Dictionary<int, string>();
                string[] source = File.ReadAllLines(path);
                for (int i = 0; i < source.Length; i++)
                    if(source[i].IndexOf("#include \"")==0)
                        cache[path][i] = Path.GetFullPath(Path.GetDirectoryName(path)+"\\"+source[i].Split('"')[1]);
            }

            return cache[path];
        }

        public System.DateTime getLastWriteTime(string path)
        {
            if (!lastWriteTimes.ContainsKey(path))
            {
                // A missing file reports MaxValue, which makes every file that includes it look
                // newest.
                System.DateTime ret = System.DateTime.MaxValue;

                if (System.IO.File.Exists(path))
                {
                    ret = System.IO.File.GetLastWriteTime(path);
                    // The time is cached before recursing, so an include cycle that returns to
                    // this path reads this time instead of looping.
                    lastWriteTimes[path] = ret;

                    foreach (string file in analyze(path).Values)
                    {
                        System.DateTime time = this.getLastWriteTime(file);
                        if (ret < time) ret = time;
                    }
                }

                lastWriteTimes[path] = ret;
            }

            return lastWriteTimes[path];
        }
    }

}
