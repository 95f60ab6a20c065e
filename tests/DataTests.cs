// The text database and the growth data, answering from their Resources files through the
// scripts, as the title scene loads them.
using System;
using System.IO;
using System.Linq;
using System.Text.RegularExpressions;
using UnityEngine;
using Xunit;

public class DataTests
{
	static string Source { get { return Path.GetFullPath(Path.Combine(AppContext.BaseDirectory, "../../../../src")); } }

	[Fact]
	public void EveryTextIdTheScriptsNameOrComposeResolves()
	{
		using (var game = new Game())
		{
			TextDatabaseSystem texts = TextDatabaseSystem.Instance;
			// The pattern keeps quoted literals that start with SYS_ and do not end in an
			// underscore, so id prefixes such as "SYS_MENU_8_main_", which are joined with a
			// suffix at run time, are left out; those composed ids are added by hand below.
			// Distinct drops ids named in more than one file.
			var ids = Directory.GetFiles(Source, "*.cs").SelectMany(f => Regex.Matches(File.ReadAllText(f), "\"(SYS_[^\"]*[^_\"])\"").Select(m => m.Groups[1].Value)).Distinct().ToList();
			// Runs from the value after MENU_NONE up to the one before MENU_MAX, so neither
			// sentinel is asked for a title.
			for (var menu = MenuCommonData.MenuType.MENU_NONE + 1; menu < MenuCommonData.MenuType.MENU_MAX; menu++)
				ids.Add(MenuCommonData.GetMenuTitleTextId(menu));
			// Servant names are checked through their own getter rather than by id; a null or
			// empty name fails with the chara id as the message.
			foreach (Define.CharaId chara in Define.CHARAID_LIST.Keys)
				Assert.False(string.IsNullOrEmpty(texts.GetServantNameText(chara)), chara.ToString());
			// Three blocks, each with and without the _f suffix, give the six composed ids.
			foreach (string block in new[] { "00", "10", "20", "00_f", "10_f", "20_f" })
				ids.Add("SYS_MENU_8_main_" + block);
			// Fails listing the first id that ExistsText rejects.
			Assert.DoesNotContain(ids, id => !texts.ExistsText(id));
			Assert.Contains("\n", texts.GetText("SYS_MENU_0_dialog_connection_error"));
			// An unknown id yields null and an error line in the log rather than an exception.
			Assert.Null(texts.GetText("SYS_no_such_id"));
			Assert.Contains(game.Log, l => l.Contains("textId = SYS_no_such_id does not exist"));

			// the same texts from a file with Windows line ends
			string text = texts.GetText("SYS_MENU_0_dialog_connection_error"), folder = Resources.Folder, crlf = Path.Combine(game.Folder, "Resources");
			Directory.CreateDirectory(crlf);
			// Every resource file is copied so the rest of the data loads as before; only the text
			// list is then rewritten with CRLF line ends.
			foreach (string file in Directory.GetFiles(folder)) File.Copy(file, Path.Combine(crlf, Path.GetFileName(file)));
			File.WriteAllText(Path.Combine(crlf, "ixtella_system_textlist.txt"), File.ReadAllText(Path.Combine(folder, "ixtella_system_textlist.txt")).Replace("\n", "\r\n"));
			// The finally puts the original folder back, even when the assertion fails, so later
			// tests read the unmodified files.
			try
			{
				game.Restart(() => Resources.Folder = crlf);
				// Equality with the text loaded from the LF file requires the loader to drop the
				// carriage returns.
				Assert.Equal(text, TextDatabaseSystem.Instance.GetText("SYS_MENU_0_dialog_connection_error"));
			}
			finally { Resources.Folder = folder; }
		}
	}

	[Fact]
	public void ACostumeIsCollectableOnceItsThresholdsAreMetByAGenderThatCanWearIt()
	{
		using (var game = new Game())
		{
			GrowthDatabase data = GrowthDatabase.Instance;
			// A male master with default stats and an empty collection, written to SaveData where
			// the costume check reads it.
			var status = new PlayerStatusManager.PlayerStatus { charaId_ = Define.CharaId.CHID_MASTER_M, collectCostume_ = new System.Collections.Generic.List<Define.CharaId>() };
			SaveData.SetClass("PlayerStatus", status);
			Assert.Empty(data.CollectGetableCostume());

			foreach (Define.CharaId chara in Define.CHARAID_LIST.Keys.Where(c => !Define.IsMasterId(c)))
				Assert.NotNull(Resources.Load<Texture2D>(data.GetCostumeId(chara)));
			// Takes the male-wearable non-master costume whose three thresholds have the smallest
			// sum; for example thresholds of 4, 0 and 0 (sum 4) come before 2, 2 and 2 (sum 6).
			var first = Define.CHARAID_LIST.Keys.Where(c => !Define.IsMasterId(c) && data.IsMasterWearableCostume(PlayerStatusManager.Gender.GENDER_MALE, c))
				.OrderBy(c => data.GetEvolConditions(GrowthDatabase.EvolParamType.EVOL_PARAM_STR, c) + data.GetEvolConditions(GrowthDatabase.EvolParamType.EVOL_PARAM_INT, c) + data.GetEvolConditions(GrowthDatabase.EvolParamType.EVOL_PARAM_MAGIC, c)).First();
			// Stats are set exactly to the thresholds, so meeting a threshold has to be enough;
			// they are written back before each query.
			status.strength_ = data.GetEvolConditions(GrowthDatabase.EvolParamType.EVOL_PARAM_STR, first);
			status.intelligence_ = data.GetEvolConditions(GrowthDatabase.EvolParamType.EVOL_PARAM_INT, first);
			status.magic_ = data.GetEvolConditions(GrowthDatabase.EvolParamType.EVOL_PARAM_MAGIC, first);
			SaveData.SetClass("PlayerStatus", status);
			Assert.Contains(first, data.CollectGetableCostume());

			status.collectCostume_.Add(first);
			SaveData.SetClass("PlayerStatus", status);
			// Once collected, the costume drops out although its thresholds are still met.
			Assert.DoesNotContain(first, data.CollectGetableCostume());
		}
	}

	[Fact]
	public void AMissingKeyFallsBackToAnEmptyRecordWithAnErrorLine()
	{
		using (var game = new Game())
		{
			GrowthDatabase data = GrowthDatabase.Instance;
			// The fallback record for a missing key reports zero satiety.
			Assert.Equal(0, data.FindCommandInfo("NO_SUCH_COMMAND").GetSatietyValue());
			Assert.Contains(game.Log, l => l.Contains("Not found Command Info. key -> NO_SUCH_COMMAND"));
			// Every key here must exist: the check on the Single call below allows only the one
			// "Not found" line from the missing command.
			foreach (string key in new[] { "MILK", "SNACK", "BALL", "BOOK", "SING", "SPECIAL_NERO", "SPECIAL_TAMAMO", "SPECIAL_ELIZA" })
				data.FindCommandInfo(key);
			foreach (string key in new[] { "WEIGHT_MALE", "WEIGHT_FEMALE", "SATIETY", "FEEL", "STRENGTH", "INTELLIGENCE", "MAGIC" })
				data.FindStatusInfo(key);
			foreach (string key in new[] { "SLEEPABLE_TIME", "FORCE_SLEEP_TIME", "WAKEUP_TIME" })
				data.FindNightInfo(key);
			Assert.Single(game.Log, l => l.Contains("Not found"));
			Assert.True(data.GetSatietyDefuseInterval() > 0 && data.GetFeelDefuseInterval() > 0 && data.GetSickedInterval() > 0 && data.GetSingInterval() > 0);
			Assert.True(data.GetSatietyGameOverLimit() > 0 && data.GetFeelGameOverLimit() > 0 && data.GetSickGameOverLimit() > 0);
			// The probabilities of the three special commands must add up to exactly 100.
			Assert.Equal(100, Enumerable.Range(0, 3).Sum(i => data.FindCommandInfo(new[] { "SPECIAL_NERO", "SPECIAL_TAMAMO", "SPECIAL_ELIZA" }[i]).GetProbabilityValue()));
		}
	}
}
