// Stand-in for the game's web service: the cgi-bin scripts that DBManager calls, answered in the
// formats it parses, from a data file, on 127.0.0.1 by HttpListener.
//   dotnet run --project stubs/PuzzleHost -- PORT [DATA_FILE]
using System;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Net;
using System.Text;
using System.Threading;
using System.Threading.Tasks;

public class PuzzleService : IDisposable
{
    private readonly HttpListener _listener = new HttpListener();
    // Made afresh at each start and stored nowhere.
    private readonly string _token = Guid.NewGuid().ToString("N");
    private readonly string _messageOfTheDay;
    private readonly List<string[]> _puzzles;
    private readonly Random _random = new Random();

    public static void Main(string[] args)
    {
        int port = int.Parse(args[0]);
        string dataFile = args.Length > 1 ? args[1] : Path.Combine(AppContext.BaseDirectory, "data.txt");
        using (new PuzzleService(port, dataFile))
        {
            Console.WriteLine("Serving on http://127.0.0.1:" + port + "/ until stopped");
            Thread.Sleep(Timeout.Infinite);
        }
    }

    public PuzzleService(int port, string dataFile)
    {
        List<string> lines = File.ReadAllLines(dataFile).Where(l => l.Trim().Length > 0 && !l.StartsWith("#")).ToList();
        _messageOfTheDay = lines[0];
        // Each stored puzzle: difficulty, puzzle text and ID.
        _puzzles = lines.Skip(1).Select(l => l.Trim().Split(',')).ToList();
        _listener.Prefixes.Add("http://127.0.0.1:" + port + "/");
        _listener.Start();
        Task.Run(Serve);
    }

    private async Task Serve()
    {
        while (_listener.IsListening)
        {
            HttpListenerContext context;
            try
            {
                context = await _listener.GetContextAsync();
            }
            catch (Exception)
            {
                return;
            }
            int status = 200;
            string body = Answer(context.Request.Url.AbsolutePath, context.Request.QueryString, ref status);
            byte[] bytes = Encoding.UTF8.GetBytes(body);
            context.Response.StatusCode = status;
            context.Response.ContentType = "text/plain; charset=utf-8";
            context.Response.OutputStream.Write(bytes, 0, bytes.Length);
            context.Response.Close();
        }
    }

    private string Answer(string path, NameValueCollection query, ref int status)
    {
        switch (path)
        {
            case "/cgi-bin/GetAppToken.php":
                return query["appName"] + "=" + _token;
            case "/cgi-bin/GetAppMOTD.php":
                return _messageOfTheDay;
            case "/cgi-bin/Skibbitt/GetDailyPuzzles.php":
                DateTime date;
                if (!DateTime.TryParseExact(query["puzzleDate"], "yyyy-MM-dd", CultureInfo.InvariantCulture, DateTimeStyles.None, out date))
                {
                    status = 400;
                    return "puzzleDate must be yyyy-MM-dd";
                }
                // The same date always gets the same puzzle of each difficulty.
                int day = (int)(date.Ticks / TimeSpan.TicksPerDay);
                return string.Join("|", new[] { "1", "2", "3" }.Select(d =>
                {
                    List<string[]> choices = _puzzles.Where(p => p[0] == d).ToList();
                    string[] puzzle = choices[day % choices.Count];
                    return query["puzzleDate"] + "," + d + "," + puzzle[1] + "," + puzzle[2];
                }));
            case "/cgi-bin/Skibbitt/GetRandomPuzzle.php":
                List<string[]> stored = _puzzles.Where(p => p[0] == query["difficulty"]).ToList();
                if (stored.Count == 0)
                {
                    status = 404;
                    return "no puzzle of that difficulty";
                }
                string[] chosen = stored[_random.Next(stored.Count)];
                return string.Join(",", chosen);
            default:
                status = 404;
                return "not found";
        }
    }

    public void Dispose()
    {
        _listener.Close();
    }
}
