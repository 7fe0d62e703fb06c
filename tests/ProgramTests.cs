using System;
using System.IO;
using System.Threading.Tasks;
using Xunit;

// The program's tests redirect Console and change the current directory.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace ObjectApp.Tests {
	/// <summary>
	/// Drives ObjectApp.Unit.ObjectApp() through its menu, in a fresh folder as the current directory.
	/// </summary>
	public class ProgramTests : IDisposable {
		private string FFolder = Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString());
		public ProgramTests() {
			Directory.CreateDirectory(FFolder);
		}
		public void Dispose() {
			Directory.Delete(FFolder, true);
		}
		/// <summary>
		/// Answers the program's prompts with the lines given, then (9) Exit; gives what it printed.
		/// </summary>
		private string Run(params string[] ALines) {
			return RunInput(string.Join("\n", ALines) + "\n9\n");
		}
		/// <summary>
		/// Runs the program on the input given, and fails when it has not ended within a minute.
		/// </summary>
		private string RunInput(string AInput) {
			TextReader M_In = Console.In;
			TextWriter M_Out = Console.Out;
			string M_Folder = Environment.CurrentDirectory;
			StringWriter M_Writer = new StringWriter();
			try {
				Environment.CurrentDirectory = FFolder;
				Console.SetIn(new StringReader(AInput));
				Console.SetOut(M_Writer);
				Assert.True(Task.Run(() => Unit.ObjectApp()).Wait(60000), "The program did not end.");
			}
			finally {
				Console.SetIn(M_In);
				Console.SetOut(M_Out);
				Environment.CurrentDirectory = M_Folder;
			}
			return M_Writer.ToString();
		}
		private static string Add(string AName, string ABirthDate) {
			return string.Join("\n", "2", AName, AName + "@mail", ABirthDate);
		}
		private static int Count(string AText, string AWhat) {
			return AText.Split(new string[] { AWhat }, StringSplitOptions.None).Length - 1;
		}

		[Fact]
		public void StartShowsTheMenuAndCreatesData() {
			string M_Output = Run();
			Assert.Contains("Welcome to ObjectApp", M_Output);
			Assert.Contains(" (9) Exit", M_Output);
			Assert.True(Directory.Exists(Path.Combine(FFolder, "data")));
		}

		[Fact]
		public void AddGivesEachPersonTheNextKey() {
			string M_Output = Run(Add("Zed", "not a date"), Add("Ann", "1990-01-01"), Add("Bob", "1985-06-15"), "6");
			// A birth date that doesn't parse leaves the add before a key is drawn.
			Assert.Contains("Invalid value, exiting.", M_Output);
			Assert.Contains("[0] ID:1, Name:Ann,", M_Output);
			Assert.Contains("[1] ID:2, Name:Bob,", M_Output);
		}

		[Fact]
		public void ShowTracesAllPeoplesThenListsEachPersonInCompletedYears() {
			// 36.68 years ago: 36 completed years, though rounding would give 37.
			DateTime M_BirthDate = DateTime.Today.AddDays(-(365 * 36 + 250));
			string M_Output = Run(Add("Ann", M_BirthDate.ToString("yyyy-MM-dd")), "6");
			int M_At = M_Output.IndexOf("[0] ID:1, Name:Ann, Age:36, Email:Ann@mail, BirthDate:" + M_BirthDate);
			int M_Left = M_Output.IndexOf("TRACE: Leaving PeopleManager.AllPeoples");
			Assert.True(M_Output.IndexOf("TRACE: Entering PeopleManager.AllPeoples") < M_Left && M_Left < M_At, M_Output);
		}

		[Fact]
		public void EditChangesNameEMailAndBirthDate() {
			string M_Output = Run(Add("Ann", "1990-01-01"), "5\n0\n1\nAnnie", "5\n0\n2\nannie@home", "5\n0\n3\n2000-02-02", "6");
			Assert.Contains("[0] ID:1, Name:Annie, Age:", M_Output);
			Assert.Contains(", Email:annie@home, BirthDate:" + new DateTime(2000, 2, 2), M_Output);
		}

		[Fact]
		public void EditRefusesAnIndexOutOfRangeAndAnUnknownChoice() {
			string M_Output = Run(Add("Ann", "1990-01-01"), "5\n1", "5\n0\n4\nAnnie", "6");
			Assert.Contains("Invalid index, exiting.", M_Output);
			Assert.Contains("Invalid option, exiting.", M_Output);
			Assert.Contains("[0] ID:1, Name:Ann,", M_Output);
		}

		[Fact]
		public void RemoveTakesOutTheIndexedPersonOnly() {
			string M_Output = Run(Add("Ann", "1990-01-01"), Add("Bob", "1985-06-15"), "4\n0", "4\n5", "6");
			Assert.Contains("[0] ID:2, Name:Bob,", M_Output);
			Assert.DoesNotContain("Name:Ann", M_Output);
			Assert.DoesNotContain("[1]", M_Output);
		}

		[Fact]
		public void ARestartReplaysTheJournal() {
			Run(Add("Ann", "1990-01-01"), Add("Bob", "1985-06-15"), "5\n1\n1\nRobert", "4\n0");
			string M_Output = Run(Add("Cid", "2000-02-02"), "6");
			Assert.Contains("[0] ID:2, Name:Robert,", M_Output);
			Assert.Contains("[1] ID:3, Name:Cid,", M_Output);
			Assert.DoesNotContain("Name:Ann", M_Output);
		}

		[Fact]
		public void ARestartLoadsTheSnapshotAndReplaysWhatCameAfter() {
			Run(Add("Ann", "1990-01-01"));
			string[] M_BeforeSnapshot = Directory.GetFiles(Path.Combine(FFolder, "data"));
			Run("8", Add("Bob", "1985-06-15"));
			// Ann and her key are now only in the snapshot.
			foreach (string M_File in M_BeforeSnapshot)
				File.Delete(M_File);
			string M_Output = Run(Add("Cid", "2000-02-02"), "6");
			Assert.Contains("[0] ID:1, Name:Ann,", M_Output);
			Assert.Contains("[1] ID:2, Name:Bob,", M_Output);
			Assert.Contains("[2] ID:3, Name:Cid,", M_Output);
		}

		[Fact]
		public void AChoiceNotOfferedIsRefusedAndTheMenuShownAgain() {
			string M_Output = Run("1", "3", "7", "10", "abc");
			Assert.Equal(5, Count(M_Output, "Invalid option..."));
			Assert.Equal(6, Count(M_Output, " (9) Exit"));
			// The end of input exits as (9) does.
			Assert.Equal(2, Count(RunInput("abc\n"), " (9) Exit"));
		}
	}
}
