/*
 * Checks a fighter's data through its skill and unlock calls and a copy, then a mesh combine whose
 * renderers share their only bone.
 */
using UnityEngine;
using Xunit;

public class FighterDataTests
{
    [Fact]
    public void ANewFightersSkillsAndUnlocksGrowAndSurviveACopy()
    {
        Engine.Fresh();
        // As FighterManager builds a generated fighter: level data, then its inventory.
        var fighter = new FighterData(new FighterData.LevelData { metaLvl = 12, lvl = 2, rank = 1 });
        fighter.InitializeInventory();

        fighter.AddOrLevelUpSkill("slash", false);
        fighter.AddOrLevelUpSkill("slash", false);
        // A second AddNewSkill of a skill already held leaves its level: the 0 here does not
        // replace the 3.
        fighter.AddNewSkill("thick_skin", true, 3);
        fighter.AddNewSkill("thick_skin", true, 0);
        Assert.Equal(2, fighter.GetSkillLevel("slash"));
        Assert.Equal(3, fighter.GetSkillLevel("thick_skin", true, false));
        // The boolean picks the list a skill belongs to: slash was added with false, so asking
        // with true reads 0.
        Assert.Equal(0, fighter.GetSkillLevel("slash", true));

        fighter.AddOrUpgradeUnlock(UnlockTypes.ArmorPart, 2);
        Assert.True(fighter.IsNewUnlock(UnlockTypes.ArmorPart));
        Assert.Equal(2, fighter.ArmorLevel);
        fighter.ClearNewUnlocksList();
        Assert.False(fighter.IsNewUnlock(UnlockTypes.ArmorPart));

        // Levelling slash on the copy raises it to 3 while the original stays at 2, so the copy
        // does not share the skill entries.
        FighterData copy = fighter.CreateCopy();
        copy.LevelUpSkill("slash", false);
        Assert.Equal(3, copy.GetSkillLevel("slash"));
        Assert.Equal(2, fighter.GetSkillLevel("slash"));
        Assert.Equal(2, copy.GetUnlockLevel(UnlockTypes.ArmorPart));
        // With true the meta level reads 13, one above the metaLvl of 12 set at construction.
        Assert.Equal(13, copy.GetMetaLevel(true));
        // The copy can gain unlocks too.
        copy.AddOrUpgradeUnlock(UnlockTypes.ArmorPart, 3);
        Assert.True(copy.IsNewUnlock(UnlockTypes.ArmorPart));
    }

    [Fact]
    public void HairCombinedIntoAFighterWhoseSkeletonItSharesLeavesTheSkeletonWhole()
    {
        Engine.Fresh();
        var fighter = new GameObject("Gladiator");
        var combiner = fighter.AddComponent<SkinnedMeshCombiner>();
        Transform head = new GameObject("Head").transform;
        head.parent = fighter.transform;
        var material = new Material((Shader)null);
        foreach (string part in new[] { "Skin", "Hair" })
        {
            var renderer = new GameObject(part).AddComponent<SkinnedMeshRenderer>();
            renderer.transform.parent = new GameObject(part + "Group").transform;
            renderer.transform.parent.parent = fighter.transform;
            renderer.sharedMesh = new Mesh();
            renderer.sharedMaterial = material;
            // Both renderers use the head as their only bone and root, the shared skeleton the
            // test name refers to.
            renderer.bones = new[] { head };
            renderer.rootBone = head;
        }

        combiner.Combine(true);
        // Unity destroys objects at the end of a frame, so one frame runs before the head is
        // checked.
        EngineLoop.RunFrames(1);

        // Unity's overloaded null check is also true for a destroyed object, so this fails if the
        // combine destroyed the head.
        Assert.True(head != null);
        Assert.Same(head, fighter.GetComponentInChildren<SkinnedMeshRenderer>().bones[0]);
    }
}
