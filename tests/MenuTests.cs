/*
 * Runs menu scripts for the attack upgrade's gold and ad paths, the level-driven boost buttons,
 * the sound toggle and the L, G and Y keys. Each test asserts both on UI snapshots and on the
 * prefs each action saves. Seeded JSON prefs put a run at a given upgrade count or level before
 * the menu appears.
 */
using Xunit;

/// <summary>
/// Jobs 3 to 5 on the main menu: attack upgrades, boosts, sound and the L and G keys.
/// </summary>
public class MenuTests
{
    [Fact]
    public void UpgradeChargesItsPriceOrTellsThatGoldIsShort()
    {
        // The first upgrade is tried with 0 gold and fails. Key G then supplies 900 gold, so the
        // second upgrade pays 50 and leaves 850, and 1.5 s later the tip box is gone.
        PlayerRun run = PlayerRun.Start("wait 1; click btn_upgrade; show; key G; click btn_upgrade; show; wait 1.5; show");
        Assert.Contains("title text=金币不足", run.Shown(0));
        Assert.Contains("txt_attack text=攻击力：    20\n", run.Shown(0));
        string after = run.Shown(1);
        Assert.Contains("title text=升级成功", after);
        Assert.Contains("btn_gold title=850\n", after);
        // One upgrade raises attack from 20 to 60 and the next price from 50 to 70.
        Assert.Contains("txt_attack text=攻击力：    60\n", after);
        Assert.Contains("btn_upgrade title=70\n", after);
        Assert.DoesNotContain("[TipBoxUI]", run.Shown(2));
        // The saved count starts at 1 and becomes 2 after the one paid upgrade.
        Assert.Equal(2, run.Pref("Player_Up_gold_number").GetInt32());
    }

    [Fact]
    public void EveryFifthUpgradeIsByAdAndTheNextChargesThePriceShown()
    {
        // With four paid upgrades saved, the fifth slot shows the ad button in place of the
        // upgrade button.
        PlayerRun run = PlayerRun.Start("wait 1; show; click btn_ads; show; click btn_upgrade; show",
            "{\"Data_Total_Gold\":\"1000\",\"Player_Up_gold_number\":4}");
        Assert.Contains("\n  btn_ads\n", run.Shown(0));
        Assert.DoesNotContain("btn_upgrade", run.Shown(0));
        Assert.Contains("[ads] rewarded video", run.After("click btn_ads"));
        Assert.Contains("btn_upgrade title=180\n", run.Shown(1));
        Assert.Contains("txt_attack text=攻击力：    300\n", run.Shown(1));
        // The ad upgrade sets attack to 300 and the next price to 180, which the following paid
        // click takes from 1000, leaving 820.
        Assert.Contains("btn_gold title=820\n", run.Shown(2));
        Assert.Equal(1, run.Pref("Player_Up_ads_number").GetInt32());
        // Ad upgrades are counted apart from paid ones, so the gold count reaches only 5, from the
        // one paid click.
        Assert.Equal(5, run.Pref("Player_Up_gold_number").GetInt32());
    }

    [Fact]
    public void BoostsFollowTheLevelFreeFirstThenByAd()
    {
        // At level 2 with one speed use saved, the magnet boost is free. After key L the speed
        // boost asks for an ad, and after another key L the attack boost is taken.
        PlayerRun run = PlayerRun.Start("wait 1; show; click com_skill/btn_xijin; show; key L; show; click com_skill/btn_speed; show; "
            + "key L; click com_skill/btn_attack; show", "{\"Data_Game_Level\":2,\"Data_speed_number\":1}");
        Assert.Contains("c_skill page 0\n", run.Shown(0));
        // Only the output up to the next show is searched, so no ad may play for the free boost.
        Assert.DoesNotContain("[ads] rewarded video", run.After("click com_skill/btn_xijin").Split("> show")[0]);
        Assert.Contains("c_skill page 3\n  com_skill/gold\n", run.Shown(1));
        Assert.Contains("; magnet turned ", run.Shown(1));
        Assert.Contains("c_skill page 1\n", run.Shown(2));
        Assert.Contains("com_skill/btn_speed/ads\n", run.Shown(2));
        Assert.Contains("[ads] rewarded video", run.After("click com_skill/btn_speed"));
        Assert.Contains("c_skill page 3\n  com_skill/speedmax\n", run.Shown(3));
        Assert.Contains("攻击力====</color>250000000000010", run.After("click com_skill/btn_attack"));
        Assert.Contains("c_skill page 3\n  com_skill/attack\n", run.Shown(4));
        Assert.Equal(1, run.Pref("Data_xijin_number").GetInt32());
        Assert.Equal(2, run.Pref("Data_speed_number").GetInt32());
        // Each boost saves its use count, and the seeded speed count goes from 1 to 2.
        Assert.Equal(1, run.Pref("Data_attack_number").GetInt32());
    }

    [Fact]
    public void SoundTogglesAndHoldsAfterABattleAndKeysRaiseTheLevelAddGoldAndBuildARing()
    {
        // Sound is switched off before the battle and on again back on the menu, and key O is sent
        // during the battle before the claim.
        PlayerRun run = PlayerRun.Start("wait 1; click btn_audio; press 500 500; release; key O; wait 1; click btn_get; wait 1; show; "
            + "click btn_audio; key L; key G; key Y; show");
        Assert.Contains("btn_audio= True\n[sound] pause bgm", run.Output);
        // Back on the menu, the saved setting pauses the music the menu plays.
        string claim = run.After("click btn_get").Split("\n> wait")[0];
        // LastIndexOf compares the final occurrences, so the order holds even if bgm is played and
        // paused more than once in that slice.
        Assert.True(claim.LastIndexOf("[sound] pause bgm") > claim.LastIndexOf("[sound] play bgm"));
        Assert.Contains("btn_audio selected\n", run.Shown(0));
        Assert.Contains("btn_audio= False\n[sound] play bgm", run.Output);
        Assert.Contains("txt_level text=3\n", run.Shown(1));
        Assert.Contains("btn_gold title=900\n", run.Shown(1));
        // Key Y builds the ring, whose 120 cubes are reported on the arena line.
        Assert.Contains("; ring cubes 120", run.Shown(1));
        Assert.Equal(1, run.Pref("Data_audio_state").GetInt32());
        Assert.Equal(3, run.Pref("Data_Game_Level").GetInt32());
        // Gold is saved as a string, unlike the integer prefs above.
        Assert.Equal("900", run.Pref("Data_Total_Gold").GetString());
    }
}
