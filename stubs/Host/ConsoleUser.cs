// The person in front of the screen: alerts, action sheets, prompts and pickers wait for the `answer`
// command; what the launcher or browser would open is noted and printed with the next screen.
namespace INTspector5.Host
{
    public sealed class Question
    {
        public string Kind, Title, Message, Accept, Cancel;
        public string[] Options;
        public readonly TaskCompletionSource<string> Answer = new(TaskCreationOptions.RunContinuationsAsynchronously);

        // The buttons that an answer may name.
        public IEnumerable<string> Choices
        {
            get
            {
                foreach (var option in Options ?? Array.Empty<string>())
                    if (!string.IsNullOrEmpty(option)) yield return option;
                if (!string.IsNullOrEmpty(Accept)) yield return Accept;
                if (!string.IsNullOrEmpty(Cancel)) yield return Cancel;
            }
        }

        // Whether the answer is typed (a prompt, a path) rather than one of the buttons.
        public bool IsTyped => Kind == "prompt" || Kind == "pickfile" || Kind == "savefile" || Kind == "pickphoto";
    }

    public sealed class ConsoleUser : IHostUser
    {
        readonly object gate = new();
        readonly List<Question> open = new();
        readonly List<string> notes = new();

        public Task<string> AskAsync(string kind, string title, string message, string accept, string cancel, string[] options)
        {
            var question = new Question { Kind = kind, Title = title, Message = message, Accept = accept, Cancel = cancel, Options = options };
            lock (gate)
                open.Add(question);
            return question.Answer.Task;
        }

        public void Open(string kind, string target) => Note($"({kind} would open: {target})");

        public void Note(string note)
        {
            lock (gate)
                notes.Add(note);
        }

        // The question on the screen: the first one asked that is still open.
        public Question Current
        {
            get { lock (gate) return open.Count > 0 ? open[0] : null; }
        }

        public int OpenCount
        {
            get { lock (gate) return open.Count; }
        }

        public List<string> TakeNotes()
        {
            lock (gate)
            {
                var taken = new List<string>(notes);
                notes.Clear();
                return taken;
            }
        }

        // Answers the current question; text null or empty cancels it. Returns an error text or null.
        public string Answer(string text)
        {
            var question = Current;
            if (question == null)
                return "nothing to answer";
            string answer;
            if (string.IsNullOrEmpty(text))
                answer = question.Kind == "alert" ? question.Cancel : null;
            else if (question.IsTyped)
                answer = text;
            else
            {
                var choices = question.Choices.ToList();
                answer = choices.FirstOrDefault(c => string.Equals(c, text, StringComparison.OrdinalIgnoreCase));
                if (answer == null)
                {
                    var starting = choices.Where(c => c.StartsWith(text, StringComparison.OrdinalIgnoreCase)).ToList();
                    if (starting.Count != 1)
                        return "answer one of: " + string.Join(" | ", choices.Select(c => "\"" + c + "\""));
                    answer = starting[0];
                }
            }
            lock (gate)
                open.Remove(question);
            question.Answer.TrySetResult(answer);
            return null;
        }
    }
}
