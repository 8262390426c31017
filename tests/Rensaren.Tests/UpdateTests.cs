/*
 * Checks that update.exe, started under mono with an argument file, copies a patch over an
 * installed program and then restarts that program. The test builds a temporary folder holding an
 * "installe" and a "patch" subfolder, each with a text file of a different version, and compiles a
 * small executable into the install folder. UpdateParams writes the argument file handed to
 * update.exe. The test then checks that the patch's text replaced the installed one and that the
 * program ran again with the single conf argument. The finally block removes the whole temporary
 * folder, whatever the outcome.
 */
using System.CodeDom.Compiler;
using System.Diagnostics;
using System.IO;
using Microsoft.CSharp;
using RepClients.Utilitaires;
using Xunit;

namespace Rensaren.Tests
{
    /// <summary>update.exe (022) as the client or the service starts it: an argument file, console mode.</summary>
    public class UpdateTests
    {
        [Fact]
        public void UpdaterCopiesThePatchThenRestartsTheUpdatedProgramThroughMono()
        {
            string Dossier = Path.Combine(Path.GetTempPath(), "update-" + Path.GetRandomFileName());
            // The trailing separator lets later paths be built by plain concatenation, as in
            // Installe + "lisezmoi.txt".
            string Installe = Path.Combine(Dossier, "installe") + Path.DirectorySeparatorChar;
            string Patch = Path.Combine(Dossier, "patch") + Path.DirectorySeparatorChar;
            Directory.CreateDirectory(Installe);
            Directory.CreateDirectory(Patch);
            try
            {
                File.WriteAllText(Installe + "lisezmoi.txt", "version 1");
                File.WriteAllText(Patch + "lisezmoi.txt", "version 2");
                // The updated program: it notes the arguments it is started with.
                CompilerResults Programme = new CSharpCodeProvider().CompileAssemblyFromSource(new CompilerParameters { GenerateExecutable = true, OutputAssembly = Installe + "programme.exe" },
                    "class P { static void Main(string[] a) { System.IO.File.WriteAllText(System.AppDomain.CurrentDomain.BaseDirectory + \"relance.txt\", string.Join(\"|\", a)); } }");
                // An empty error list means the compiled program exists at Installe +
                // "programme.exe" before update.exe is started.
                Assert.Empty(Programme.Errors);

                // The program to update has ended already (no process of that number).
                UpdateParams Params = new UpdateParams { WorkingDir = Installe, ExeMode = UpdateParams.ExecutingMethod.Console, ExeFullFile = Installe + "programme.exe", ConfFile = "repdconf.xml", ProcessId = int.MaxValue };
                Params.Patches.Add(Patch);
                // update.exe is looked for one directory above the test assembly's base directory.
                string Update = Path.GetFullPath(Path.Combine(System.AppDomain.CurrentDomain.BaseDirectory, "..", "update.exe"));
                using (Process Lance = Process.Start(new ProcessStartInfo("mono", "\"" + Update + "\" argfile \"" + Params.SaveIntoArgsFile() + "\"") { UseShellExecute = false }))
                {
                    // WaitForExit returns false after 60 s, so a hung updater fails the test
                    // instead of blocking it.
                    Assert.True(Lance.WaitForExit(60000));
                    Assert.Equal(0, Lance.ExitCode);
                }
                // The installed file now holds the patch's text, so the copy went from the patch
                // folder into the working directory.
                Assert.Equal("version 2", File.ReadAllText(Installe + "lisezmoi.txt"));
                // The restart can still be running after update.exe has exited, so the test polls
                // up to 20 s for the file to appear.
                Assert.True(FenetresDeTest.Pump(() => File.Exists(Installe + "relance.txt"), 20000));
                // File.WriteAllText may have created the file before writing into it, so a second
                // wait of up to 5 s allows for the text to arrive.
                Assert.True(FenetresDeTest.Pump(() => File.ReadAllText(Installe + "relance.txt") != "", 5000));
                // The arguments are joined with "|", so this exact value means the program was
                // restarted with one argument, built from ConfFile.
                Assert.Equal("conf=repdconf.xml", File.ReadAllText(Installe + "relance.txt"));
            }
            finally
            {
                // The recursive delete also removes the compiled program and relance.txt.
                Directory.Delete(Dossier, true);
            }
        }
    }
}
