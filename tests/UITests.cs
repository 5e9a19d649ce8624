/*
 * Exercises the menu UI components: button styles, character grid cells, the circle wipe, the
 * credits scroller and the pause menu. Most tests call a component's handler directly, passing
 * null or a lobby player as the event source. They then advance frames so its animations run, and
 * read back colours, positions and scales. Cell and LobbyPlayer fetch scene objects by index
 * suffix. The pause animations are checked while Time.timeScale is 0.
 */
using Rewired;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using Xunit;

public class UITests : SceneTest
{
    static UICharacterGridCell Cell(int index) => Scene.Get<UICharacterGridCell>("Cell" + index);

    static UILobbyPlayer LobbyPlayer(int index) => Scene.Get<UILobbyPlayer>("LobbyPlayer" + index);

    [Fact]
    public void ButtonsRecolourOnSelectionAndTheBindingButtonBouncesAndVibratesOnSubmit()
    {
        Boot();
        ColorManager colors = Scene.Get<ColorManager>("Colors");
        UIButtonStyleSteam store = Scene.Get<UIButtonStyleSteam>("StoreButton");
        // Selecting gives the store button's background the selected colour and turns its text and
        // logo white, and deselecting swaps them back.
        store.OnSelect(null);
        Assert.Equal((colors.buttonNormalSelectedColor, Color.white, Color.white), (store.selectable.image.color, store.text.color, store.logo.color));
        store.OnDeselect(null);
        Assert.Equal((Color.white, colors.buttonNormalSelectedColor, colors.buttonNormalSelectedColor), (store.selectable.image.color, store.text.color, store.logo.color));

        UIButtonStyleBinding binding = Scene.Get<UIButtonStyleBinding>("BindingButton");
        UIButtonBinding buttonBinding = Scene.Get<UIButtonBinding>("BindingButton");
        // While listening, the binding button's background uses the dark selected text colour;
        // when the binding is missing, deselect leaves the background transparent.
        buttonBinding.bindingState = UIButtonBinding.BindingState.Listening;
        binding.OnSelect(null);
        Assert.Equal(colors.buttonDarkSelectedTextColor, binding.selectable.image.color);
        buttonBinding.bindingState = UIButtonBinding.BindingState.Missing;
        binding.OnDeselect(null);
        Assert.Equal((new Color(1, 1, 1, 0), colors.buttonNormalSelectedColor), (binding.selectable.image.color, binding.text.color));

        Player master = ReInput.players.GetPlayer(0);
        // Submit bounces the scale above 1.05 within three frames and vibrates player 0 at full
        // strength, and by frame eleven the scale is back to 1.
        binding.OnSubmit(null);
        Frames(3);
        Assert.True(binding.transform.localScale.x > 1.05f);
        Assert.Equal(1f, master.vibration);
        Frames(8);
        Assert.Equal(1f, binding.transform.localScale.x, 3);
        // With vibration disabled in the options, submit leaves the motor at zero.
        Settings.GameOptions.vibrationEnabled = false;
        master.vibration = 0f;
        binding.OnSubmit(null);
        Assert.Equal(0f, master.vibration);
    }

    [Fact]
    public void GridCellsShowCappedBordersNearWhiteTintsAndLockedCharacters()
    {
        Boot();
        // Cell 0's border has brightness 0.88, and its character background is near white, at
        // brightness 0.97 and saturation 0.25.
        HSBColor saturated = HSBColor.FromColor(Cell(0).borderColor);
        HSBColor tint = HSBColor.FromColor(Cell(0).backgroundColorCharacter);
        Assert.Equal(new[] { 0.88f, 0.97f, 0.25f }, new[] { saturated.b, tint.b, tint.s }, Near);
        // Cell 1's border brightness is 0.7, while cell 2's border reads as 0.1, 0.6, 0.2.
        Assert.Equal(0.7f, HSBColor.FromColor(Cell(1).borderColor).b, 3);
        Assert.Equal(new[] { 0.1f, 0.6f, 0.2f }, new[] { Cell(2).borderColor.r, Cell(2).borderColor.g, Cell(2).borderColor.b }, Near);
        Assert.Equal((false, Color.white), (Cell(0).padlock.activeSelf, Cell(0).sprite.color));
        // Cell 3 is locked, so its padlock shows and its sprite sits at 0.2 alpha.
        Assert.Equal((UICharacterGridCell.LockState.Locked, true, 0.2f), (Cell(3).lockState, Cell(3).padlock.activeSelf, Cell(3).sprite.color.a));
    }

    [Fact]
    public void ReadyingACellPushesOtherPlayersToTheNearestOpenCell()
    {
        Boot();
        // With two players on one cell, the outline shows and their icons sit 50 apart at a height
        // of 50.
        Cell(1).OnSelect(LobbyPlayer(0));
        Cell(1).OnSelect(LobbyPlayer(1));
        Assert.True(Cell(1).outline.enabled);
        Assert.Equal(new Vector2(-50, 50), Cell(1).playerIconPool[0].GetComponent<RectTransform>().anchoredPosition);
        Assert.Equal(new Vector2(0, 50), Cell(1).playerIconPool[1].GetComponent<RectTransform>().anchoredPosition);

        // The ready on cell 0, where player 0 is not selecting, leaves it on cell 1. The ready on
        // cell 1 pushes player 1 to cell 2 and shows the Happy1 sprite on the character
        // background.
        Cell(0).OnReady(LobbyPlayer(0));
        Cell(1).OnReady(LobbyPlayer(0));
        Assert.Equal(new[] { LobbyPlayer(0) }, Cell(1).lobbyPlayersCurrentlySelecting);
        Assert.Equal(new[] { LobbyPlayer(1) }, Cell(2).lobbyPlayersCurrentlySelecting);
        Assert.Equal(("Happy1", Cell(1).backgroundColorCharacter), (Cell(1).sprite.sprite.name, Cell(1).background.color));

        // Deselecting hides the second icon and, with no one left on the cell, the outline.
        Cell(2).OnDeselect(LobbyPlayer(1));
        Assert.Equal((false, false), (Cell(2).playerIconPool[1].gameObject.activeSelf, Cell(2).outline.enabled));
    }

    [Fact]
    public void FillShowsTheTeamCharacterAndEmptyHidesTheCellUnlessRefilled()
    {
        Boot();
        UICharacterGridCell cell = Cell(2);
        // Fill tints the background near white, at brightness 0.97 and saturation 0.33, and shows
        // the player's idle lobby sprite.
        cell.Fill(LobbyPlayer(1));
        HSBColor background = HSBColor.FromColor(cell.background.color);
        Assert.Equal(new[] { 0.97f, 0.33f }, new[] { background.b, background.s }, Near);
        Assert.Equal(LobbyPlayer(1).character.lobbySpriteIdle, cell.sprite.sprite);
        cell.Empty();
        // Empty hides the background within five frames.
        Frames(5);
        Assert.False(cell.background.enabled);
        // A Fill right after an Empty wins: ten frames on, the background is shown and the outline
        // is at full scale.
        cell.Empty();
        cell.Fill(LobbyPlayer(1));
        Frames(10);
        Assert.Equal((true, 1f), (cell.background.enabled, cell.outline.transform.localScale.x));

        // A right jiggle pushes the outline about 8 units right by frame 3 and returns it to 0 by
        // frame 10.
        cell.JiggleInDirection(MoveDirection.Right);
        Frames(3);
        Assert.Equal(8f, cell.outline.transform.localPosition.x, 1);
        Frames(7);
        Assert.Equal(0f, cell.outline.transform.localPosition.x, 3);
    }

    [Fact]
    public void CircleWipeFollowsItsTargetOnScreen()
    {
        Boot();
        UICircleWipe wipe = Scene.Get<UICircleWipe>("Wipe");
        UICircleWipeTester tester = Scene.Get<UICircleWipeTester>("Wipe");
        Assert.Equal(new[] { 1572.5f, 846.25f, 0.05f }, new[] { wipe.hole.anchoredPosition.x, wipe.hole.anchoredPosition.y, wipe.hole.localScale.x }, Near);
        // An inactive target is not followed, so moving it leaves the hole at 1572.5.
        tester.target.gameObject.SetActive(false);
        tester.target.position = Vector3.zero;
        Frames(1);
        Assert.Equal(1572.5f, wipe.hole.anchoredPosition.x, 1);
        // Without a target, the hole sits exactly at targetPos.
        tester.target = null;
        tester.targetPos = new Vector2(100, 200);
        Frames(1);
        Assert.Equal(new Vector2(100, 200), wipe.hole.anchoredPosition);
    }

    [Fact]
    public void CreditsScrollByThemselvesAfterASecondAndByInput()
    {
        Boot();
        ScrollRect scrollRect = Scene.Get<ScrollRect>("Credits");
        scrollRect.verticalNormalizedPosition = 0.3f;
        // Activating the credits jumps them to the top at 1, where they stay for 58 frames. After
        // 120 frames they have scrolled down to about 0.95.
        scrollRect.gameObject.SetActive(true);
        Frames(58);
        Assert.Equal(1f, scrollRect.verticalNormalizedPosition);
        Frames(62);
        Assert.InRange(scrollRect.verticalNormalizedPosition, 0.94f, 0.96f);

        float position = scrollRect.verticalNormalizedPosition;
        Player master = ReInput.players.GetPlayer(0);
        // One frame of up input raises the scroll by 0.02, and 60 frames later automatic scrolling
        // has not moved it further.
        master.axes["UIVertical"] = 1f;
        Frames(1);
        master.axes["UIVertical"] = 0f;
        Frames(60);
        Assert.Equal(position + 0.02f, scrollRect.verticalNormalizedPosition, 3);
        // Ten frames of input reach the top and clamp at 1.
        master.axes["UIVertical"] = 1f;
        Frames(10);
        master.axes["UIVertical"] = 0f;
        Frames(60);
        Assert.Equal(1f, scrollRect.verticalNormalizedPosition, 3);
    }

    [Fact]
    public void CreditsSoftEdgeFadesAtTheBottomAndHidesWhenTheContentFits()
    {
        Boot();
        ScrollRect scrollRect = Scene.Get<ScrollRect>("Credits");
        CanvasGroup softEdge = Scene.Get<CanvasGroup>("SoftEdge");
        scrollRect.gameObject.SetActive(true);
        Frames(62);
        // Just above the bottom, scrolling reaches 0 within 15 frames and the soft edge fades out.
        scrollRect.verticalNormalizedPosition = 0.0105f;
        Frames(15);
        Assert.Equal((0f, 0f), (scrollRect.verticalNormalizedPosition, softEdge.alpha));
        // Content 400 high keeps the edge hidden even mid-scroll, and at 2000 high it returns to
        // full alpha.
        scrollRect.content.rect = new Rect { width = 800, height = 400 };
        scrollRect.verticalNormalizedPosition = 0.5f;
        Frames(20);
        Assert.Equal(0f, softEdge.alpha);
        scrollRect.content.rect = new Rect { width = 800, height = 2000 };
        Frames(20);
        Assert.Equal(1f, softEdge.alpha);
    }

    [Fact]
    public void PauseFadesTheMenuInAndContinueOrQuitEndIt()
    {
        Boot();
        UIManager ui = Scene.Get<UIManager>("UI");
        UIMenuPause pauseMenu = Scene.Get<UIMenuPause>("PauseMenu");
        CanvasGroup canvasGroup = Scene.Get<CanvasGroup>("PauseMenu");
        Camera camera = Scene.Get<Camera3D>("Camera3D").gameCamera;
        ui.Pause();
        // Pausing stops time at once, shows the menu fully transparent and enlarges the UI to
        // 1.111. Ten frames later, with time still stopped, alpha and scale reach 1 and the
        // camera's field of view is 17.5.
        Assert.Equal((0f, true, 0f, 1.111f), (Time.timeScale, pauseMenu.gameObject.activeSelf, canvasGroup.alpha, ui.transform.localScale.x));
        Frames(10);
        Assert.Equal(new[] { 1f, 1f, 17.5f }, new[] { canvasGroup.alpha, ui.transform.localScale.x, camera.fieldOfView }, Near);

        // Continue brings time back, and ten frames later the menu is hidden and the field of view
        // is back to 20.
        pauseMenu.UIResponse_Continue();
        Frames(10);
        Assert.Equal((1f, false, 20f), (Time.timeScale, pauseMenu.gameObject.activeSelf, camera.fieldOfView));

        ui.Pause();
        ParticleSystem smoke = Particles.PlayPFX(PFXType.Smoke, Vector3.zero);
        // Quit acts at once: time resumes, the menu hides, the live smoke effect is cleaned up and
        // the lobby shows.
        pauseMenu.UIResponse_Quit();
        Assert.Equal((1f, false, false, true), (Time.timeScale, pauseMenu.gameObject.activeSelf, smoke.gameObject.activeSelf, Scene.objects["Lobby"].activeSelf));
    }
}
