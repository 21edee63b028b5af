/*
 * Checks the zone's player controller and its drivers one at a time, each fed blocks built in the
 * test. The tests cover readiness of routed blocks, subtitle cue timing, TV pictures, skeleton
 * bone rules, release of room and avatar tags, and face weights. SubtitleReceiver is added to a
 * plain object so the subtitle driver's messages can be read back as strings, one joined string
 * per time step. xUnit builds a new instance for each test, so the constructor's EngineHost.Reset
 * runs before every test. The App collection keeps these tests from running alongside the others
 * of that collection.
 */
using System.Collections.Generic;
using System.Linq;
using CallaVio.ATV.Shared;
using CallaVio.ATV.Zone;
using CallaVio.ATV.Zone.Avatar;
using CallaVio.ATV.Zone.Driver;
using CallaVio.ATV.Zone.Room;
using UnityEngine;
using UnityEngine.StandIn;
using Xunit;

/// <summary>
/// Records the subtitle messages that the zone sends to its message center.
/// </summary>
public class SubtitleReceiver : MonoBehaviour
{
    /// <summary>
    /// Grows in call order across Update calls. The test clears it after each step, so each joined
    /// entry holds only that step's messages.
    /// </summary>
    public List<string> shown = new List<string>();

    void UpdateSubtitle(string _text)
    {
        // Adds the cue text unchanged, so a step that shows cue "a" records "a".
        shown.Add(_text);
    }

    void HideSubtitle()
    {
        // Records a hide as "-", so a step that shows and then hides a cue reads "b-".
        shown.Add("-");
    }
}

/// <summary>
/// The rules that playing a show rests on: blocks ready, subtitle cues, TV pictures, skeleton and face.
/// </summary>
[Collection("App")]
public class ZoneRuleTests : IClassFixture<DataFolder>
{
    public ZoneRuleTests()
    {
        // Runs before every test, so engine state left by an earlier test does not carry over.
        EngineHost.Reset();
    }

    [Fact]
    public void OnReadyFiresOnlyOnceEveryRoutedBlockIsReady()
    {
        Shell shell = Frames.NewShell();
        AtvBlock4CFG config = new AtvBlock4CFG { Duration = 2f };
        int ready = 0, readyWithFace = 0;
        // OnReady counts its calls, which lets the test tell a single firing from several or none.
        ATVPlayerController controller = new ATVPlayerController { OnReady = () => ready++ };
        controller.BindMessageCenter(shell.gameObject);
        // RouteBlock runs as a coroutine on the shell. Both controllers share the shell and the
        // same CFG block.
        shell.StartCoroutine(controller.RouteBlock(new Dictionary<AtvFileFormat, AtvIBlock> { { AtvFileFormat.CFG, config }, { AtvFileFormat.SRT, new AtvBlock4SRT() } }));
        // No avatar is bound, so the face block never becomes ready.
        ATVPlayerController withFace = new ATVPlayerController { OnReady = () => readyWithFace++ };
        withFace.BindMessageCenter(shell.gameObject);
        shell.StartCoroutine(withFace.RouteBlock(new Dictionary<AtvFileFormat, AtvIBlock> { { AtvFileFormat.CFG, config }, { AtvFileFormat.SRT, new AtvBlock4SRT() }, { AtvFileFormat.FTK, new AtvBlock4FTK() } }));
        // The condition never holds, so this just runs frames for 0.1 s and lets both routing
        // coroutines progress.
        Frames.Until(() => false, 0.1);

        // The CFG and SRT blocks together make the first controller ready exactly once, while the
        // second keeps waiting on its face block.
        Assert.Equal(1, ready);
        Assert.Equal(0, readyWithFace);
    }

    [Fact]
    public void SubtitleCuesShowOneAtATimeInOrder()
    {
        SubtitleReceiver receiver = new GameObject("center").AddComponent<SubtitleReceiver>();
        ATVSubtitleDriver driver = new ATVSubtitleDriver();
        driver.Bind(receiver.gameObject);
        // Cue b starts at 0.8, inside a (0.5 to 1). Cue c starts well after b ends.
        driver.UseBlock(new AtvBlock4SRT { items = new[] {
            new AtvSRTNode { start = 0.5f, end = 1f, content = "a" }, new AtvSRTNode { start = 0.8f, end = 1.1f, content = "b" },
            new AtvSRTNode { start = 2f, end = 2.5f, content = "c" } } });
        List<string> seen = new List<string>();
        // The steps fall on both sides of each start and end, so each show and hide lands in a
        // known step.
        foreach (float t in new[] { 0f, 0.6f, 0.9f, 1.1f, 1.15f, 1.3f, 2.1f, 2.6f, 3f })
        {
            driver.Update(t);
            seen.Add(t + ":" + string.Join("", receiver.shown));
            receiver.shown.Clear();
        }

        // b overlaps a, so it waits until a is hidden, and its end has passed by then: shown and hidden at once.
        // The last cue, loaded before its time, is still shown and hidden.
        Assert.Equal(new[] { "0:", "0.6:a", "0.9:", "1.1:-", "1.15:b-", "1.3:", "2.1:c", "2.6:-", "3:" }, seen);
        // Reset rewinds the cues, so an Update at 0.6 shows a again. The loop's last step emptied
        // shown, so only this Update's message is in it.
        driver.Reset();
        driver.Update(0.6f);
        Assert.Equal(new[] { "a" }, receiver.shown);
    }

    [Fact]
    public void TheTvShowsEachPictureFromItsTime()
    {
        Texture2D blank = new Texture2D(4, 4);
        Material material = new Material { mainTexture = blank };
        ATVTelevisionDriver driver = new ATVTelevisionDriver();
        driver.Bind(material);
        // The image track picks a picture index from each time: index 2 from 1 s, index 1 from 2
        // s. Before 1 s the material keeps its own texture.
        driver.InjectConfig(new AtvBlock4CFG { Items = new[] { new AtvImageTrackNode { Time = 1f, Index = 2 }, new AtvImageTrackNode { Time = 2f, Index = 1 } } });
        // Each picture has a one-byte bitstream equal to its Index, so the first raw byte of the
        // shown texture names the picture.
        driver.UseBlock(new AtvBlock4JPG { items = new[] { new AtvJPGNode { Index = 1, Bitstream = new byte[] { 1 } }, new AtvJPGNode { Index = 2, Bitstream = new byte[] { 2 } } } });
        List<object> seen = new List<object>();
        List<Texture> made = new List<Texture>();
        foreach (float t in new[] { 0.5f, 1.01f, 1.5f, 2.01f })
        {
            driver.Update(t);
            // Records "blank" while the original texture shows, else the first raw byte. Expected:
            // blank at 0.5 s, picture 2 at 1.01 and 1.5 s, picture 1 at 2.01 s.
            seen.Add(material.mainTexture == blank ? (object)"blank" : ((Texture2D)material.mainTexture).GetRawTextureData()[0]);
            // Collects each distinct texture the driver put on the material, so the test can check
            // after Reset that they are gone.
            if (material.mainTexture != blank && !made.Contains(material.mainTexture)) made.Add(material.mainTexture);
        }

        Assert.Equal(new object[] { "blank", (byte)2, (byte)2, (byte)1 }, seen);
        // Unity's == treats a destroyed object as null, so this check and the one after Reset tell
        // live textures from destroyed ones.
        Assert.True(made.All(t => t != null));
        driver.Reset();
        // Reset puts the material's original texture back.
        Assert.Same(blank, material.mainTexture);
        // The pictures made for the screen are destroyed with the reset.
        Assert.True(made.Count == 2 && made.All(t => t == null));
    }

    [Fact]
    public void SkeletonFramesTurnTheUpperBodyButNotHipsNeckLegsOrAnUnposedChest()
    {
        // Bone i sits at array index i, and AtvSkeletonUnit values index this array, so the enum
        // order is the bone order.
        Transform[] bones = Enumerable.Range(0, 20).Select(i => new GameObject("bone" + i).transform).ToArray();
        ATVSkeletonDriver driver = new ATVSkeletonDriver();
        driver.Bind(bones);
        Quaternion turn = Quaternion.Euler(0f, 30f, 0f);
        // Builds a frame in which each of the 20 bones carries the same rotation q.
        SKLFrameData Frame(float _time, Quaternion _q) => new SKLFrameData { Timestamp = _time,
            BonesInfo = Enumerable.Range(0, 20).Select(i => new BoneInfo { Index = i, X = _q.x, Y = _q.y, Z = _q.z, W = _q.w }).ToArray() };
        driver.UseSKLBolck(new AtvBlock4SKL { Frames = new[] { Frame(0f, turn), Frame(1f, turn), Frame(2f, turn) } });
        // At 1 s the middle frame applies, and its 30-degree yaw reaches the bones the driver
        // moves.
        driver.Update(1f);

        float[] angles = bones.Select(b => Quaternion.Angle(Quaternion.identity, b.localRotation)).ToArray();
        foreach (AtvSkeletonUnit still in new[] { AtvSkeletonUnit.Hips, AtvSkeletonUnit.CHEST, AtvSkeletonUnit.NECK, AtvSkeletonUnit.L_Shoulder, AtvSkeletonUnit.R_Shoulder,
            AtvSkeletonUnit.HipLeft, AtvSkeletonUnit.KneeLeft, AtvSkeletonUnit.FootLeft, AtvSkeletonUnit.HipRight, AtvSkeletonUnit.FootRight })
            Assert.True(angles[(int)still] < 0.1f, still + " turned");
        foreach (AtvSkeletonUnit moved in new[] { AtvSkeletonUnit.Head, AtvSkeletonUnit.ElbowLeft, AtvSkeletonUnit.WristLeft, AtvSkeletonUnit.ElbowRight, AtvSkeletonUnit.WristRight })
            Assert.InRange(angles[(int)moved], 29.9f, 30.1f);
        // The limiter holds the hands within 15 degrees.
        Assert.InRange(angles[(int)AtvSkeletonUnit.L_Hand], 14.9f, 15.1f);

        // Two frames, bones listed last to first: each bone takes its own entry, the only pair is
        // played, and a hand tilted -5 degrees is held at 0, not at 15.
        foreach (Transform bone in bones)
            bone.localRotation = Quaternion.identity;
        driver = new ATVSkeletonDriver();
        driver.Bind(bones);
        // The list runs from bone 19 down to 0 with identity rotations, so bone i sits at position
        // 19 - i, which the next two lines rely on.
        BoneInfo[] entries = Enumerable.Range(0, 20).Reverse().Select(i => new BoneInfo { Index = i, W = 1f }).ToArray();
        Quaternion head = turn, hand = Quaternion.Euler(0f, -5f, 0f);
        entries[19 - (int)AtvSkeletonUnit.Head] = new BoneInfo { Index = (int)AtvSkeletonUnit.Head, X = head.x, Y = head.y, Z = head.z, W = head.w };
        entries[19 - (int)AtvSkeletonUnit.L_Hand] = new BoneInfo { Index = (int)AtvSkeletonUnit.L_Hand, X = hand.x, Y = hand.y, Z = hand.z, W = hand.w };
        driver.UseSKLBolck(new AtvBlock4SKL { Frames = new[] { new SKLFrameData { Timestamp = 0f, BonesInfo = entries }, new SKLFrameData { Timestamp = 1f, BonesInfo = entries } } });
        // The frames at 0 and 1 s are the only pair, and 1 s is its end.
        driver.Update(1f);
        Assert.InRange(Quaternion.Angle(Quaternion.identity, bones[(int)AtvSkeletonUnit.Head].localRotation), 29.9f, 30.1f);
        Assert.True(Quaternion.Angle(Quaternion.identity, bones[(int)AtvSkeletonUnit.L_Hand].localRotation) < 0.1f);
    }

    [Fact]
    public void ADestroyedRoomOrAvatarFreesItsTag()
    {
        SceneBuilder.RegisterArt();
        ATVRoomMgr.Create("R1", "room");
        // Destory, as named, removes the room so the tag "room" can be used again below.
        ATVRoomMgr.Destory("room");
        ATVAvatarMgr.Create("C1", "avatar");
        ATVAvatarMgr.Destory("avatar");

        // A second Create with the same tag returns an object only if the destroyed one gave up
        // the tag.
        Assert.NotNull(ATVRoomMgr.Create("R1", "room"));
        Assert.NotNull(ATVAvatarMgr.Create("C1", "avatar"));
        // Clean empties both managers, so later tests do not find these tagged objects.
        ATVRoomMgr.Clean();
        ATVAvatarMgr.Clean();
    }

    [Fact]
    public void FaceWeightsComeFromTheActionUnits()
    {
        SceneBuilder.RegisterArt();
        Object.Instantiate(Resources.Load("ZoneCamera"), Vector3.zero, Quaternion.identity);
        GameObject avatar = (GameObject)Object.Instantiate(Resources.Load("C1"), Vector3.zero, Quaternion.identity);
        ATVAvatar model = avatar.AddComponent<ATVAvatar>();
        model.Init();
        EngineHost.RunFrame(0.01f);
        ATVFaceDriver driver = new ATVFaceDriver();
        driver.Bind(model.model.face.tracking);
        // Units in AtvFaceUnit order: jaw lower 1 and lip stretcher -0.5 (kiss); the head turned 10 degrees.
        driver.UseFTKBlock(new AtvBlock4FTK { Frames = new[] { new FTKFrameData { ActionPoints = new[] { 0f, 1f, -0.5f, 0f, 0f, 0f }, RotationY = 10f } } });
        // This frame lets the driver apply the single FTK frame to the face.
        EngineHost.RunFrame(0.01f);

        // The art moves each pose's mesh forward: jaw lowerer 0.03, lip stretcher kiss 0.07.
        Transform face = model.model.face.neutralFace;
        // Worked: jaw lowerer 1 × 0.03 plus lip stretcher 0.5 × kiss 0.07 gives z = 0.065, checked
        // to 4 decimals. The negative value selects the kiss pose at weight 0.5.
        Assert.Equal(0.03f + 0.5f * 0.07f, face.GetComponent<MeshFilter>().mesh.vertices[0].z, 4);
        Assert.Equal(10f, face.localRotation.eulerAngles.y, 3);
    }
}
