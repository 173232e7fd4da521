// Stand-in for the Syn.Bot (Oscova) library, which no registry here serves.
using System.Reflection;
using System.Text.RegularExpressions;
using System.Xml.Linq;
using Syn.Bot.Oscova.Attributes;
using Syn.Bot.Oscova.Events;
using Syn.Oryzer.LanguageProcessing;

namespace Syn.Bot.Oscova
{
    public class Dialog { }
    public class Context { }
    public record Result(GroupCollection Entities);
    public record Response(string Text, string Hint);
    public class User { public EventHandler<ResponseReceivedEventArgs> ResponseReceived; }
    public class Language { public WordVectors WordVectors = new(); }

    public class OscovaBot
    {
        public XElement Knowledge = new("Siml");
        public List<Dialog> Dialogs = new();
        public EventHandler<Trainer> TrainingFinished;
        public User MainUser = new();
        public Language Language = new();
        public Trainer Trainer => new(this);

        /// <summary>
        /// Activation is not performed here, and the call always returns false whatever edition,
        /// user or key is passed.
        /// </summary>
        public static bool Activate(string edition, string user, string key) => false;

        /// <summary>
        /// Only files ending in .siml directly inside the given folder are read, not subfolders.
        /// Each file's root element is dropped and its children are appended to Knowledge, so the
        /// Intent elements and named pattern elements from every file share one pool.
        /// </summary>
        public void ImportFromDirectory(string path)
        {
            foreach (var file in Directory.GetFiles(path, "*.siml"))
                Knowledge.Add(XElement.Load(file).Elements());
        }

        public EvaluationResult Evaluate(string text)
        {
            var input = text.ToLower();
            return new(this, Knowledge.Elements("Intent")
                .Select(intent => new Intent(intent, Regex.Match(input, Regex.Replace(intent.Value, @"@(\w+)",
                    entity => $"(?<{entity.Groups[1]}>{Knowledge.Element(entity.Groups[1].Value).Value})")), input.Length))
                .Where(intent => intent.Match.Success).OrderByDescending(intent => intent.Score).ToList());
        }
    }

    /// <summary>
    /// Each read of OscovaBot.Trainer builds a new instance, so no state survives between calls.
    /// </summary>
    public class Trainer(OscovaBot bot)
    {
        /// <summary>
        /// Training finishes at once by raising TrainingFinished on the calling thread.
        /// </summary>
        public void StartTraining() => bot.TrainingFinished?.Invoke(bot, this);
        public void SaveModel(string path) => bot.Knowledge.Save(path);
    }

    public class Intent(XElement element, Match match, int length)
    {
        public Match Match => match;
        public string Attribute(string name) => (string)element.Attribute(name);
        public string Name => Attribute("Name");
        public string Interpretation => element.Value;
        /// <summary>
        /// Score is the matched share of the input: matching "hi bob" inside the 10-character "hi
        /// bob now" gives 6 / 10 = 0.6.
        /// </summary>
        public double Score => (double)match.Length / length;
    }

    public class EvaluationResult(OscovaBot bot, List<Intent> intents)
    {
        public List<Intent> Intents => intents;

        /// <summary>
        /// Only the top-ranked intent acts. A Response attribute raises ResponseReceived with its
        /// Hint. Then every public dialog method whose ActionAttribute ID equals the intent's
        /// Action attribute is called with a new Context and the match groups.
        /// </summary>
        public void Invoke()
        {
            var intent = intents.FirstOrDefault();
            if (intent == null)
                return;
            if (intent.Attribute("Response") != null)
                bot.MainUser.ResponseReceived?.Invoke(bot.MainUser, new(new(intent.Attribute("Response"), intent.Attribute("Hint"))));
            foreach (var dialog in bot.Dialogs)
                foreach (var method in dialog.GetType().GetMethods().Where(method => method.GetCustomAttribute<ActionAttribute>()?.ID is { } id && id == intent.Attribute("Action")))
                    method.Invoke(dialog, [new Context(), new Result(intent.Match.Groups)]);
        }
    }
}

namespace Syn.Bot.Oscova.Attributes
{
    public class ActionAttribute : Attribute { public string ID; }
}

namespace Syn.Bot.Oscova.Entities
{
    /// <summary>
    /// Entities are regex named groups, so a name with no group in the intent's pattern yields a
    /// failed, empty Group.
    /// </summary>
    public static class EntityExtensions { public static Group OfType(this GroupCollection entities, string name) => entities[name]; }
}

namespace Syn.Bot.Oscova.Events
{
    public record ResponseReceivedEventArgs(Response Response);
}

namespace Syn.Oryzer.Datasets.Readers { }

namespace Syn.Oryzer.LanguageProcessing
{
    public enum VectorDataFormat { Binary }

    public class WordVectors : Dictionary<string, float[]>
    {
        /// <summary>
        /// The format argument is ignored. Each word is written length-prefixed, followed by its
        /// floats with no count, so a reader must already know the vector size.
        /// </summary>
        public void Save(string path, VectorDataFormat format)
        {
            using var writer = new BinaryWriter(File.Create(path));
            foreach (var (word, vector) in this)
            {
                writer.Write(word);
                foreach (var value in vector)
                    writer.Write(value);
            }
        }
    }
}
