/*
 * Drives the example Game through its typed commands and checks the scene it leaves: menu hover,
 * starting, revealing and flood fill, mines, winning, flags, turning the field, help, back and
 * quit. xUnit builds a fresh GameTests, and so a fresh Game, for each test, and Game's constructor
 * empties the static scene; tests run one at a time because that scene and Input, Time and
 * Application are shared by the whole process. A test that needs a particular random mine layout
 * calls Start, which replays the start click in new games until a predicate on the cells holds.
 * Click points the mouse at a cube's world x and y; in the play view the ray runs along +z and
 * stops at the nearest collider, so tests pick front cubes, the only ones sure to be hit.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

// The scene and the engine's state are one for the whole process.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

// Each test plays the example's own scene through its typed commands.
public class GameTests
{
	/// <summary>
	/// Replaced by Start whenever a test needs the field built or a chosen layout.
	/// </summary>
	Game game = new Game();

	/// <summary>
	/// Do's return value is ignored here; only the quit test reads it.
	/// </summary>
	void Play(params string[] commands)
	{
		foreach (string command in commands)
			game.Do(command);
	}

	// Starts new games until the field has the layout that the test needs.
	void Start(Func<VariableScript[], bool> wanted = null)
	{
		do
		{
			// Each new Game clears the scene, so cubes from the rejected layout are gone.
			game = new Game();
			// "mouse 0 2" aims at the Start item; 400 frames of 0.02 s give the camera 8 s to
			// reach the play view.
			Play("mouse 0 2", "click", "wait 400");
		}
		while (wanted != null && !wanted(Cells));
	}

	ArrayScript Field => game.field.GetComponent<ArrayScript>();
	/// <summary>
	/// The field's children are its cubes, so this is empty before Start and after Back clears the
	/// field.
	/// </summary>
	VariableScript[] Cells => game.field.transform.Cast<Transform>().Select(t => t.GetComponent<VariableScript>()).ToArray();
	/// <summary>
	/// Looks through the main menu first, then the quit screen.
	/// </summary>
	T Script<T>() where T : MonoBehaviour => game.menu.GetComponentInChildren<T>() ?? game.confirm.GetComponentInChildren<T>();
	/// <summary>
	/// Child 0 is the text object that Game.Item made, which starts at alpha 0.25.
	/// </summary>
	float TextAlpha<T>() where T : MonoBehaviour => Script<T>().transform.GetChild(0).GetComponent<Renderer>().material.color.a;
	static string Shows(VariableScript cell) => Game.Shows(cell.transform);
	/// <summary>
	/// Goes by world z, so after a turn it picks whichever layer now faces the camera.
	/// </summary>
	static bool Front(VariableScript cell) => cell.transform.position.z < -1.5f;

	// The marker that a cube shows stands on that cube, not on the cube that was clicked.
	static void MarkerOnItsCube(VariableScript cell)
	{
		Vector3 marker = cell.transform.GetChild(0).position, cube = cell.transform.position;
		// Sum of the distances on the three axes; under 1 means the marker sits on this cube and
		// not one step away.
		Assert.True(Math.Abs(marker.x - cube.x) + Math.Abs(marker.y - cube.y) + Math.Abs(marker.z - cube.z) < 1);
	}

	/// <summary>
	/// Up to 26 neighbours for the centre cube and 7 for a corner, on the 3×3×3 grid of positions.
	/// </summary>
	static IEnumerable<VariableScript> Near(VariableScript[] cells, VariableScript cell) => cells.Where(n => n != cell
		&& Math.Abs(n.x_pos - cell.x_pos) <= 1 && Math.Abs(n.y_pos - cell.y_pos) <= 1 && Math.Abs(n.z_pos - cell.z_pos) <= 1);

	// Points at the cube where it stands now, with the camera in the play view, and presses.
	void Click(VariableScript cell, string button = "click")
	{
		Vector3 p = cell.transform.position;
		// Invariant formatting writes a dot for the decimal point, which the invariant parse in Do
		// expects.
		Play(FormattableString.Invariant($"mouse {p.x} {p.y}"), button);
	}

	[Fact]
	public void HoverLightsAnEnabledItemOnly()
	{
		// Hovering Start raises its text to full alpha; moving to y 5 meets nothing, so
		// OnMouseExit returns it to 0.25.
		Play("mouse 0 2");
		Assert.Equal(1f, TextAlpha<StartScript>());
		Play("mouse 0 5");
		Assert.Equal(0.25f, TextAlpha<StartScript>());
		// Clicking Quit disables Start, and a disabled item no longer lights when pointed at.
		Play("mouse 0 -2", "click", "mouse 0 2");
		Assert.Equal(0.25f, TextAlpha<StartScript>());
	}

	[Fact]
	public void StartBuildsTheFieldAndFliesToIt()
	{
		Play("mouse 0 2", "click");
		// While the camera is still flying, the other items and the back button stay off.
		Assert.False(Script<InstructionScript>().enabled || Script<QuitScript>().enabled);
		Assert.False(game.back.GetComponent<Button>().enabled);
		Play("wait 400");
		Assert.True(game.camera.rotation == Quaternion.identity);
		// The play view is at z -10 facing +z, with both buttons faded to half alpha.
		Assert.Equal(-10, game.camera.position.z, 0.1);
		Assert.Equal(0.5, game.back.color.a, 0.01);
		Assert.Equal(0.5, game.help.color.a, 0.01);
		Assert.True(game.back.GetComponent<Button>().enabled && game.help.GetComponent<Button>().enabled);
		VariableScript[] cells = Cells;
		Assert.Equal(27, cells.Length);
		Assert.Equal(2, cells.Count(c => c.isMine));
		// Two mines among 27 cubes, and each non-mine cube's value equals the number of mines
		// around it.
		Assert.All(cells.Where(c => !c.isMine), c => Assert.Equal(Near(cells, c).Count(n => n.isMine), c.value));
	}

	[Fact]
	public void ClickRevealsACubeAndFloodsFromAnEmptyOne()
	{
		// Needs a front cube with value 0 and a front cube with a count, so both can be clicked.
		Start(cells => cells.Any(c => Front(c) && c.value == 0) && cells.Any(c => Front(c) && c.value > 0));
		VariableScript[] cells = Cells;
		VariableScript counted = cells.First(c => Front(c) && c.value > 0);
		Click(counted);
		// A second click on an already revealed cube leaves cubes_left at 26.
		Click(counted);
		Assert.Equal(counted.value.ToString(), Shows(counted));
		Assert.Equal(26, Field.cubes_left);

		Click(cells.First(c => Front(c) && c.value == 0));
		foreach (VariableScript cell in cells.Where(c => c.isVisible))
		{
			Assert.False(cell.isMine);
			Assert.Equal(cell.value == 0 ? "empty" : cell.value.ToString(), Shows(cell));
			// A revealed cube is either empty, the first one clicked, or next to a revealed empty
			// one, so only the flood could have reached it.
			Assert.True(cell.value == 0 || cell == counted || Near(cells, cell).Any(n => n.isVisible && n.value == 0));
			if (cell.value == 0)
				Assert.All(Near(cells, cell), n => Assert.True(n.isVisible));
		}
		// cubes_left counts the cubes still hidden.
		Assert.Equal(27 - cells.Count(c => c.isVisible), Field.cubes_left);
	}

	[Fact]
	public void ClickOnAMineShowsEveryMineEvenFlaggedAndEndsTheGame()
	{
		// Both mines must be in front so that each can be clicked.
		Start(cells => cells.Count(c => Front(c) && c.isMine) == 2);
		VariableScript[] cells = Cells;
		VariableScript[] mines = cells.Where(c => c.isMine).ToArray();
		// Flags one mine first: the loss still shows the mine on it.
		Click(mines[0], "middle");
		Click(mines[1]);
		Assert.All(mines, m => Assert.Equal("mine", Shows(m)));
		Assert.All(mines, MarkerOnItsCube);
		Assert.Contains("splash shown 1.00  lose", game.Show());

		VariableScript other = cells.First(c => Front(c) && !c.isMine);
		// After a loss, neither a left nor a middle click changes another cube.
		Click(other);
		Click(other, "middle");
		Assert.Equal("hidden", Shows(other));
	}

	[Fact]
	public void RevealingEverySafeCubeWins()
	{
		// The centre cube is reached only by a flood fill from an empty cube, unless it is a mine.
		Start(cells => cells.Any(c => c.value == 0) || cells.Single(c => c.x_pos == 1 && c.y_pos == 1 && c.z_pos == 1).isMine);
		VariableScript[] cells = Cells;
		// Seven steps: the first view, three sideways drags of 90° each, space to turn back, then
		// two vertical drags; each step clicks every front non-mine cube still hidden.
		foreach (string turn in new[] { "wait 1", "drag 18 0", "drag 18 0", "drag 18 0", "space", "drag 0 18", "drag 0 -36" })
		{
			Play(turn);
			foreach (VariableScript cell in cells.Where(c => Front(c) && !c.isMine && !c.isVisible))
			{
				// game_state 0 means play goes on; it must not end before the last non-mine cube
				// is revealed.
				Assert.Equal(0, Field.game_state);
				Click(cell);
			}
		}
		// Once every non-mine cube is revealed the state becomes 1 and the win texture shows.
		Assert.Equal(1, Field.game_state);
		Assert.Contains("splash shown 1.00  win", game.Show());
	}

	[Fact]
	public void MiddleClickTogglesAFlagThatAFloodFillTakesOff()
	{
		// A front empty cube with a front counted neighbour, so the flood has a counted cube to
		// reach.
		Func<VariableScript[], VariableScript, bool> nextToACount = (cells, c) => Front(c) && c.value == 0 && Near(cells, c).Any(n => Front(n) && n.value > 0);
		Start(cells => cells.Any(c => nextToACount(cells, c)));
		VariableScript[] cells = Cells;
		VariableScript empty = cells.First(c => nextToACount(cells, c));
		VariableScript flagged = Near(cells, empty).First(n => Front(n) && n.value > 0);
		Click(flagged, "middle");
		Assert.Equal("flag", Shows(flagged));
		// A second middle click takes the flag off.
		Click(flagged, "middle");
		Assert.Equal("hidden", Shows(flagged));
		Click(flagged, "middle");
		// A left click on a flagged cube does not reveal it.
		Click(flagged);
		Assert.Equal("flag", Shows(flagged));

		Click(empty);
		// The flood reveals the flagged neighbour with its number in place of the flag.
		Assert.Equal(flagged.value.ToString(), Shows(flagged));
		MarkerOnItsCube(flagged);
		// A middle click on a revealed empty cube adds no flag.
		Click(empty, "middle");
		Assert.Equal("empty", Shows(empty));
	}

	[Fact]
	public void DragTurnsTheFieldWithCubesFacingTheCameraAndSpaceTurnsItBack()
	{
		Start();
		VariableScript corner = Cells.First(c => c.x_pos == 2 && c.y_pos == 0 && c.z_pos == 0);
		// One drag of 18 turns the field 90° about y, moving the corner at x 2 to x -2.
		Play("drag 18 0");
		Assert.True(game.field.transform.rotation == Quaternion.Euler(0, 90, 0));
		Assert.Equal(-2, corner.transform.position.x, 0.01);
		// The cubes keep the identity rotation in the world, so they still face the camera after
		// the turn.
		Assert.All(Cells, c => Assert.True(c.transform.rotation == Quaternion.identity));
		Play("space");
		Assert.True(game.field.transform.rotation == Quaternion.identity);
		Assert.Equal(2, corner.transform.position.x, 0.01);
	}

	[Fact]
	public void HelpFadesTheInstructionsInAndOut()
	{
		Start();
		// 150 frames are 3 s, enough to fade the instructions in to alpha 0.9 or more.
		Play("help", "wait 150");
		Assert.True(game.overlay.enabled && game.overlay.color.a >= 0.9f);
		// Help again fades them out, and the overlay is disabled within 200 frames.
		Play("help", "wait 200");
		Assert.False(game.overlay.enabled);
	}

	[Fact]
	public void BackFromALostGameClearsTheFieldAndANewStartIsFresh()
	{
		Start(cells => cells.Any(c => Front(c) && c.isMine));
		Click(Cells.First(c => Front(c) && c.isMine));
		// Back clears the field and hides every UI element, and the camera returns to face the
		// menu.
		Play("back", "wait 400");
		Assert.True(game.camera.rotation == Quaternion.Euler(0, 90, 0));
		Assert.Empty(Cells);
		Assert.False(game.back.enabled || game.help.enabled || game.splash.enabled || game.overlay.enabled);
		Assert.True(Script<StartScript>().enabled && Script<InstructionScript>().enabled && Script<QuitScript>().enabled);

		Play("mouse 0 2", "click", "wait 400");
		Assert.Equal(27, Cells.Length);
		// The second start builds a new field with every cube hidden and no splash.
		Assert.DoesNotContain(Cells, c => c.isVisible);
		Assert.False(game.splash.enabled);
	}

	[Fact]
	public void InstructionsTurnTheCameraAwayAndBackReturns()
	{
		// "mouse 0 0" aims at the Instructions item; the camera turns to face -z and moves back to
		// z -70.
		Play("mouse 0 0", "click");
		Assert.False(Script<StartScript>().enabled || Script<QuitScript>().enabled);
		Play("wait 400");
		Assert.True(game.camera.rotation == Quaternion.Euler(0, 180, 0));
		Assert.Equal(-70, game.camera.position.z, 0.1);
		Assert.True(game.overlay.enabled && game.overlay.color.a > 0.99f);
		Assert.True(game.back.GetComponent<Button>().enabled);
		// Only back is usable from the instructions; help stays off.
		Assert.False(game.help.GetComponent<Button>().enabled);
		Play("back", "wait 400");
		Assert.True(game.camera.rotation == Quaternion.Euler(0, 90, 0));
		Assert.False(game.overlay.enabled);
		Assert.True(Script<StartScript>().enabled);
	}

	[Fact]
	public void QuitAsksAndNoReturnsAndYesEnds()
	{
		Play("mouse 0 -2", "click");
		Assert.False(Script<StartScript>().enabled || Script<InstructionScript>().enabled);
		Play("wait 200");
		// The camera pulls back past x -29 while the light dims below range 5.
		Assert.True(game.camera.position.x <= -29 && game.light.range < 5);
		Assert.True(Script<YesScript>().enabled && Script<NoScript>().enabled);
		// "mouse 0 -1" aims at No, now ahead of the camera; it brings back the menu, the light and
		// the three items.
		Play("mouse 0 -1", "click", "wait 200");
		Assert.True(game.camera.position.x >= -1);
		Assert.InRange(game.light.range, 55, 60);
		Assert.True(Script<StartScript>().enabled && Script<InstructionScript>().enabled && Script<QuitScript>().enabled);
		Assert.False(Script<YesScript>().enabled || Script<NoScript>().enabled);
		Play("mouse 0 -2", "click", "wait 200", "mouse 0 1");
		// Clicking Yes calls Application.Quit, so Do returns false.
		Assert.False(game.Do("click"));
	}

	[Fact]
	public void DisabledMenuItemsIgnoreClicks()
	{
		// From the quit screen the pointer passes between Yes and No to the disabled items.
		Play("mouse 0 -2", "click", "wait 200", "mouse 0 0", "click", "mouse 0 2", "click");
		// Clicking Instructions or Start while they are disabled opens no overlay and builds no
		// field.
		Assert.False(game.overlay.enabled || game.back.enabled);
		Assert.Empty(Cells);
	}
}
