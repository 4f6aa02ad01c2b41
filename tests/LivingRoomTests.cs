using OBTAVEL;
using Spine.Unity;
using UnityEngine;
using Xunit;

// Issue 10: the living room's dialogue leads to the two-sided lottery-ticket scratch-off, then to the finish panel.
public class LivingRoomTests : GameTest
{
    const float TicketWidth = 4f;
    const float TicketHeight = 2.5f;

    LivingRoom room;
    Cleaning cleaning;
    MaskCamera mask;
    FinishPanel panel;

    // The scene as its asset holds it, with blank art: MaskCamera on the main camera, the ticket's two sides under
    // the cleaning place (each side > ticket > scratch layer, a unit sprite scaled to the ticket), the room's people.
    void BuildLivingRoom()
    {
        var camera = MainCamera();
        mask = Host.Fill(camera.gameObject.AddComponent<MaskCamera>());
        mask.eraser_material.mainTexture = new Texture2D(90, 90);

        cleaning = Make<Cleaning>("Cleaning");
        cleaning.cleaningPlace = Make<Transform>("cleaningPlace", cleaning.transform).gameObject;
        cleaning.ticketsSideFirst = Side("ticketsSideFirst");
        cleaning.ticketsSideSecond = Side("ticketsSideSecond");
        cleaning.cleaningPlace.SetActive(false);

        room = Host.Fill(Make<LivingRoom>("LivingRoom"));
        room.cleaningMinigame = cleaning;
        var lizaSkeleton = room.lizaAnimator.gameObject.AddComponent<SkeletonAnimator>();
        room.skeletonAnimators = new[] { lizaSkeleton, room.malyshAnimator.gameObject.AddComponent<SkeletonAnimator>() };
        foreach (var hidden in new[] { room.gena.gameObject, room.fathersCase, room.malyshCar, Child("fixBilet") })
        {
            hidden.SetActive(false);
        }
        room.fader.color = new Color(0, 0, 0, 0);
        panel = MakeFinishPanel();
    }

    GameObject Side(string name)
    {
        var side = Make<Transform>(name, cleaning.cleaningPlace.transform);
        var scratch = Make<SpriteRenderer>("scratch", Make<Transform>("ticket", side));
        scratch.transform.localScale = new Vector3(TicketWidth, TicketHeight, 1);
        side.gameObject.SetActive(false);
        return side.gameObject;
    }

    GameObject Child(string name)
    {
        foreach (Transform child in room.transform)
        {
            if (child.name == name)
            {
                return child.gameObject;
            }
        }
        return null;
    }

    // Scratches the ticket row by row (four rows of the eraser's height, left to right) until erasedNum reaches
    // the target; returns the rows it took, or 0 if it never did.
    int ScratchUntil(int target)
    {
        for (int row = 0; row < 4; row++)
        {
            float y = -TicketHeight / 2 + TicketHeight * (row * 10 + 5) / 40;
            Host.Drag(new Vector3(-TicketWidth / 2 + 0.05f, y), new Vector3(TicketWidth / 2 - 0.05f, y), 12);
            if (room.erasedNum == target)
            {
                return row + 1;
            }
        }
        return 0;
    }

    // Texels of the scratch mask the eraser has cleared.
    int Cleared()
    {
        var texture = mask.GetTexture();
        int count = 0;
        for (int x = 0; x < 40; x++)
        {
            for (int y = 0; y < 40; y++)
            {
                count += texture.GetPixel(x, y).a != 0 ? 1 : 0;
            }
        }
        return count;
    }

    [Fact]
    public void ScratchingBothSidesReachesTheFinishPanel()
    {
        Play("s2LivingRoom", BuildLivingRoom);
        Assert.True(RunUntil(() => cleaning.cleaningStarted, 60));
        Assert.True(cleaning.ticketsSideFirst.activeSelf);

        // Side 1 opens at 0.7: half the ticket is not enough, the third row is.
        Assert.Equal(3, ScratchUntil(1));
        Assert.True(RunUntil(() => cleaning.ticketsSideSecond.activeSelf, 30));
        Assert.False(cleaning.ticketsSideFirst.activeSelf);
        Host.Run(0.5f);

        // Side 2 starts blank (side 1's holes are not carried over) and opens at 0.3.
        Assert.Equal(0, Cleared());
        Assert.Equal(2, ScratchUntil(2));
        Assert.True(RunUntil(() => PanelShown(panel), 60));
        Assert.Equal(2, room.erasedNum);
        Assert.True(Child("fixBilet").activeSelf);
        NoScriptErrors();
    }

    [Fact]
    public void PressingOutsideTheTicketClearsNothingWhileTheHintRepeats()
    {
        Play("s2LivingRoom", BuildLivingRoom);
        Assert.True(RunUntil(() => cleaning.cleaningStarted, 60));

        Host.Press(new Vector3(0, TicketHeight / 2 + 0.5f));
        Host.Run(9.5f);
        Assert.Equal(0, Cleared());
        Assert.Equal(0, room.erasedNum);
        Assert.False(AudioController.IsSoundPlaying("Erase_ticket", StreamGroup.FX));
        Assert.False(AudioController.IsSoundPlaying("p-7", StreamGroup.VOICE));

        Host.Run(0.6f);
        Assert.True(AudioController.IsSoundPlaying("p-7", StreamGroup.VOICE));

        // The same press moved onto the ticket cuts a hole, far short of opening the side.
        Host.MoveTo(Vector3.zero);
        Host.Step();
        Assert.InRange(Cleared(), 1, 100);
        Assert.True(AudioController.IsSoundPlaying("Erase_ticket", StreamGroup.FX));
        Host.Release();
        Host.Run(2);
        Assert.Equal(0, room.erasedNum);
        NoScriptErrors();
    }
}
