using System;
using System.Diagnostics;
using Syn.Bot.Oscova;
using Syn.Bot.Oscova.Attributes;
using Syn.Bot.Oscova.Entities;
using Syn.Oryzer.Datasets;
using Syn.Oryzer.Datasets.Readers;
using Syn.Oryzer.LanguageProcessing;

namespace OscovaConsole
{
    public class AppOpenDialog : Dialog
    {
        [Action(ID = "open-app-action")]
        public void OpenAppAction(Context context, Result result)
        {
            // The value of the "app" entity is passed straight to Process.Start as the program to
            // launch.
            var appNameEntity = result.Entities.OfType("app");
            Process.Start(appNameEntity.Value);
        }
    }

    class Program
    {
        static void Main(string[] args)
        {
            OscovaBot.Activate(
                "Enterprise",
                "example-user",
                "YOUR_LICENSE_KEY"
            );
            var bot = new OscovaBot();

            bot.ImportFromDirectory("OscovaSIML");

            // The dialog is added before training starts.
            bot.Dialogs.Add(new AppOpenDialog());

            // The handler is attached before StartTraining so the model is saved when training
            // finishes.
            bot.TrainingFinished += (sender, arg) =>
            {
                arg.SaveModel("Trained_Model.bin");
            };

            // Start training!
            bot.Trainer.StartTraining();

            // The handler is attached before the loop so responses raised by result.Invoke() get
            // printed.
            bot.MainUser.ResponseReceived += (object sender, Syn.Bot.Oscova.Events.ResponseReceivedEventArgs eventArgs) =>
            {
                Console.WriteLine($"Bot: {eventArgs.Response.Text}");
                if (!string.IsNullOrEmpty(eventArgs.Response.Hint))
                    Console.WriteLine($"\tHint - {eventArgs.Response.Hint}");
            };

            while(true)
            {
                Console.Write("User: ");
                var text = Console.ReadLine();
                // ReadLine returns null when input ends, for example when stdin is redirected, so
                // null ends the loop just like "exit". The "exit" match is case-sensitive.
                if (text == null || text.Equals("exit"))
                    break;

                EvaluationResult result = bot.Evaluate(text);

                // Evaluation Result will tell you what the Intent was. 
                // If given intent contains an action, or a response, the Evaluation Result will **invoke** it. 
                result.Invoke();
                
                // Besides invoking the Intent, you can also read intent details.
                // For example, this gives how Bot interpreted your message. 
                // We access and list it from Evaluation result. 
                foreach(var intent in result.Intents)
                {
                    Console.WriteLine($"Indent: {intent.Name}, "+
                        $"Expression: {intent.Interpretation}, "+
                        $"Score: {intent.Score}"
                    );
                }
            }
            // This runs only after the loop ends, so the word vectors are saved on exit rather
            // than when training finishes.
            bot.Language.WordVectors.Save("vendor.bin", VectorDataFormat.Binary);
            
        }
    }
}
