/*
 * Drives the title scene and the game scene through the Play helpers, frame by frame, and checks
 * what players see: sprites, music, colours, scores and which gripper holds which food. Each
 * GameTests test first calls Load, which fills manager and wavePrefab and runs one frame so the
 * plate exists before any food is looked up. Play.Seconds rounds seconds times 60 to frames, so
 * every wait below is a frame count.
 */
using System.Linq;
using UnityEngine;
using Xunit;

public class TitleTests
{
    [Fact]
    public void FirstClickShowsTheSecondBackgroundAndTheSecondLoadsTheGame()
    {
        Play.Load("StartScene");
        MainSceneManager title = Play.All<MainSceneManager>()[0];
        // Mouse button 0 is pressed once per click: the first swaps the background and leaves the
        // credits hidden, and the second leaves the title for the game, seen by a Table-tagged
        // object.
        Play.Press(0);
        Assert.Equal("background-2", title.background.GetComponent<SpriteRenderer>().sprite.name);
        Assert.False(title.Credits.activeSelf);
        Play.Press(0);
        Assert.NotNull(GameObject.FindGameObjectWithTag("Table"));
    }
}

public class GameTests
{
    GameManager manager;
    Wave wavePrefab;

    /// <summary>
    /// In debug the scene starts itself; otherwise Init is called by hand. The probabilities go on
    /// the prefab before Init and the first frame, so the plate that later tests read already uses
    /// them.
    /// </summary>
    void Load(bool debug, float goldProb = 0, float badProb = 0)
    {
        Play.Load("Game", debug);
        manager = Play.All<GameManager>()[0];
        wavePrefab = manager.wave.GetComponent<Wave>();
        wavePrefab.goldProb = goldProb;
        wavePrefab.badProb = badProb;
        if (!debug)
            manager.Init();
        Play.Frames(1);
    }

    static Food[] Foods()
    {
        return Play.All<Food>();
    }

    /// <summary>
    /// Puts the food on the gripper and runs one frame, so the contact is handled by the game's own
    /// update.
    /// </summary>
    static void Touch(PointOfEffectController gripper, Food food)
    {
        food.transform.position = gripper.transform.position;
        Play.Frames(1);
    }

    [Fact]
    public void KeysSetThePlayerCount()
    {
        Play.Load("Game");
        // Pressing 2 and then 3 leaves a count of 3, so the last key wins.
        Play.Press(KeyCode.Alpha2);
        Play.Press(KeyCode.Alpha3);
        Assert.Equal(3, Play.All<GameManager>()[0].PlayersCount);
    }

    [Fact]
    public void WavesRunInTurnThenTheTitleReturns()
    {
        Load(debug: true);
        // Each pass checks one wave, then waits 30 seconds, 1800 frames, for the next.
        for (int i = 0; i < 4; i++)
        {
            string food = Scenes.waveFoods[i];
            AudioSource music = Play.All<AudioSource>()[0];
            Assert.True(music.isPlaying);
            Assert.Equal("music-" + food, music.clip.name);
            Assert.Equal("table-" + food, GameObject.FindGameObjectWithTag("Table").GetComponent<SpriteRenderer>().sprite.name);
            Assert.Equal("plate-" + food, GameObject.FindGameObjectWithTag("plate").GetComponent<SpriteRenderer>().sprite.name);
            Assert.Equal(5, Foods().Length);
            Assert.All(Foods(), f => Assert.Equal(food, f.FoodProperty.ToString()));
            Play.Seconds(30);
        }
        Assert.Empty(Foods());
        // 4.9 s is 294 frames, and the extra 0.2 s makes 306, so the title returns after frame 294
        // and by frame 306 of the wait.
        Play.Seconds(4.9f);
        Assert.Empty(Play.All<MainSceneManager>());
        Play.Seconds(0.2f);
        Assert.Single(Play.All<MainSceneManager>());
    }

    [Fact]
    public void PlatesHoldOneGoldOneBadAndRefillWhenEaten()
    {
        // With both probabilities at 1, the plate gets exactly one gold and one bad piece, first,
        // then three plain ones.
        Load(debug: false, goldProb: 1, badProb: 1);
        Food[] plate = Foods();
        Assert.Equal(new[] { "gold-rigatone", "bad-rigatone", "rigatone", "rigatone", "rigatone" },
            plate.Select(f => f.GetComponentInChildren<SpriteRenderer>().sprite.name));
        Touch(Play.Gripper(1), plate[1]);
        for (int i = 0; i < 4; i++)
        {
            // i == 1 maps to 4, so indices 0, 4, 2 and 3 are eaten and only the held bad piece at
            // 1 is left.
            plate[i == 1 ? 4 : i].timeToDie();
            Play.Frames(1);
        }
        // The lone bad item left is discarded, and the empty plate brings a new one.
        Assert.Equal(5, Foods().Length);
        Assert.Empty(Foods().Intersect(plate));
        // Player 1 held the discarded item, and so grips again.
        Food next = Foods()[2];
        Touch(Play.Gripper(1), next);
        Assert.Equal(next.GetComponentInChildren<FoodController>().gameObject, Assert.Single(Play.Held(1)));
    }

    [Fact]
    public void PlateRefillsOnlyWhileTheWaveRuns()
    {
        Load(debug: false);
        Food[] plate = Foods();
        // Only four go at once; the fifth goes after 30 seconds have passed.
        for (int i = 0; i < 4; i++)
            plate[i].timeToDie();
        Play.Seconds(30);
        plate[4].timeToDie();
        Play.Frames(1);
        Assert.Equal(5, Foods().Length);
    }

    [Fact]
    public void GripperFollowsTheMouseGripsFoodAndStopsAtTheEdge()
    {
        Load(debug: true);
        PointOfEffectController gripper = Play.Gripper(1);
        Food target = Foods().OrderBy(f => Play.Distance(f, gripper)).First();
        Play.Drag(target.transform.position, 60);
        Play.Frames(60);
        GameObject held = Assert.Single(Play.Held(1));
        // Around the other grippers to the top edge, which is player 3's border.
        Play.Drag(new Vector3(-4, gripper.transform.position.y), 120);
        // y = 6 maps through Play.Pixel to 1260 pixels, above a 1080-pixel screen whose top row is
        // y = 4.5 in the world, so the gripper must stop short of the mouse.
        Play.Drag(new Vector3(-4, 6), 120);
        Play.Frames(120);
        Assert.Equal(4.5f - 0.5f / 4, gripper.transform.position.y, 3);
        Assert.Equal(held, Assert.Single(Play.Held(1)));
        Assert.True(Play.Distance(held.transform, gripper) < 0.5f);
    }

    [Fact]
    public void FoodCarriedIntoTheOwnBorderScores()
    {
        Load(debug: true, badProb: 1);
        PointOfEffectController gripper = Play.Gripper(1);
        Touch(gripper, Foods().First(f => f.FoodHealthProperty == Food.FoodHealth.bad));
        Assert.Single(Play.Held(1));
        // x = -9 maps to pixel -120, off the left edge.
        Play.Drag(new Vector3(-9, 0), 60);
        Play.Frames(30);
        Assert.Equal(1, Play.All<Player>()[0].getScore());
        Assert.Equal("1", Play.All<Score>()[0].GetComponent<UnityEngine.UI.Text>().text);
        Assert.Equal(new Color(0, 0.7f, 0.2f), gripper.GetComponent<SpriteRenderer>().color);
        // The scored piece is gone and the plate is not refilled, leaving four.
        Assert.Equal(4, Foods().Length);
    }

    [Fact]
    public void MalusStopsGrippingAndSuperGripHoldsSeveralUntilMalusTimeEnds()
    {
        Load(debug: false);
        PointOfEffectController gripper = Play.Gripper(1);
        Food[] plate = Foods();
        gripper.SetMalus();
        Touch(gripper, plate[0]);
        Assert.Empty(Play.Held(1));
        Play.Seconds(5);
        Assert.Equal(Color.white, gripper.GetComponent<SpriteRenderer>().color);
        // Moving the piece away for a frame makes the next touch a new contact once the malus has
        // ended.
        plate[0].transform.position = new Vector3();
        Play.Frames(1);
        Touch(gripper, plate[0]);
        Assert.Single(Play.Held(1));

        gripper.SetSuperGrip();
        Assert.Equal(Color.yellow, gripper.GetComponent<SpriteRenderer>().color);
        Touch(gripper, plate[1]);
        Assert.Equal(2, Play.Held(1).Length);
        Play.Seconds(5);
        Assert.Empty(Play.Held(1));
        Assert.Equal(Color.white, gripper.GetComponent<SpriteRenderer>().color);
    }

    [Fact]
    public void GripperTakesFoodOverAndDropsFoodThatLags()
    {
        Load(debug: false);
        Food food = Foods()[0];
        Touch(Play.Gripper(1), food);
        // Gripper 2 landing on gripper 1's spot takes the food over within one frame.
        Play.Gripper(2).transform.position = Play.Gripper(1).transform.position;
        Play.Frames(1);
        Assert.Empty(Play.Held(1));
        GameObject held = Assert.Single(Play.Held(2));

        // A jump to x = 6 in one frame leaves the food behind, and it is dropped with no gripper
        // recorded.
        Play.Gripper(2).transform.position = new Vector3(6, 0);
        Play.Frames(1);
        Assert.Empty(Play.Held(2));
        Assert.Null(held.GetComponent<FoodController>().currentGriper);
    }
}
