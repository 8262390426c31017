using System;

namespace RepDaemon.Utilitaires.AdConsole
{
    /// <summary>
    /// Couleurs de texte de la console
    /// </summary>
    public enum AdConsoleColors
    {
        Black = 0,
        Red = 1,
        Green = 2,
        Yellow = 3,
        Blue = 4,
        Magenta = 5,
        Cyan = 6,
        White = 7
    }

    /// <summary>
    /// Console en couleurs : change la couleur du texte écrit ensuite sur la sortie standard.
    /// Construite avec AlwaysBright, toutes les couleurs sont vives.
    /// </summary>
    public abstract class ExtConsole
    {
        protected readonly bool AlwaysBright;

        protected ExtConsole(bool AlwaysBright)
        {
            this.AlwaysBright = AlwaysBright;
        }

        /// <summary>
        /// Couleur du texte écrit ensuite, vive ou non
        /// </summary>
        public void SetForeGroundColour(AdConsoleColors Colour, bool Bright)
        {
            ApplyColour(Colour, Bright || AlwaysBright);
        }

        /// <summary>
        /// Revient à la couleur de texte par défaut de la console
        /// </summary>
        public abstract void SetDefaultForeGroundColour();

        protected abstract void ApplyColour(AdConsoleColors Colour, bool Bright);
    }

    /// <summary>
    /// Console Windows : couleurs de System.Console
    /// </summary>
    public class WindowsConsole : ExtConsole
    {
        public WindowsConsole()
            : this(false)
        {
        }

        public WindowsConsole(bool AlwaysBright)
            : base(AlwaysBright)
        {
        }

        protected override void ApplyColour(AdConsoleColors Colour, bool Bright)
        {
            ConsoleColor Result;
            switch (Colour)
            {
                case AdConsoleColors.Black: Result = Bright ? ConsoleColor.DarkGray : ConsoleColor.Black; break;
                case AdConsoleColors.Red: Result = Bright ? ConsoleColor.Red : ConsoleColor.DarkRed; break;
                case AdConsoleColors.Green: Result = Bright ? ConsoleColor.Green : ConsoleColor.DarkGreen; break;
                case AdConsoleColors.Yellow: Result = Bright ? ConsoleColor.Yellow : ConsoleColor.DarkYellow; break;
                case AdConsoleColors.Blue: Result = Bright ? ConsoleColor.Blue : ConsoleColor.DarkBlue; break;
                case AdConsoleColors.Magenta: Result = Bright ? ConsoleColor.Magenta : ConsoleColor.DarkMagenta; break;
                case AdConsoleColors.Cyan: Result = Bright ? ConsoleColor.Cyan : ConsoleColor.DarkCyan; break;
                default: Result = Bright ? ConsoleColor.White : ConsoleColor.Gray; break;
            }
            Console.ForegroundColor = Result;
        }

        public override void SetDefaultForeGroundColour()
        {
            Console.ResetColor();
        }
    }

    /// <summary>
    /// Terminal Unix : séquences d'échappement ANSI
    /// </summary>
    public class TermConsole : ExtConsole
    {
        public TermConsole()
            : this(false)
        {
        }

        public TermConsole(bool AlwaysBright)
            : base(AlwaysBright)
        {
        }

        protected override void ApplyColour(AdConsoleColors Colour, bool Bright)
        {
            Console.Write("\u001b[" + (Bright ? "1" : "0") + ";" + (30 + (int)Colour) + "m");
        }

        public override void SetDefaultForeGroundColour()
        {
            Console.Write("\u001b[0m");
        }
    }
}
