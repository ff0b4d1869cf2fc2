using UnityEngine;
using Xunit;

public class GuiButtonTests
{
	// A touch that begins at one point and ends at another (y from the top), the button polled each frame.
	static void Touch(GuiButton button, float beganY, float endedY)
	{
		EngineHost.RunFrame(new[] { new Touch { position = new Vector2(100, 800 - beganY), phase = TouchPhase.Began } });
		button.HandleInput();
		EngineHost.RunFrame(new[] { new Touch { position = new Vector2(100, 800 - endedY), phase = TouchPhase.Ended } });
		button.HandleInput();
	}

	[Fact]
	public void ATapInsideFiresTheButtonAndATouchEndingOutsideDoesNot()
	{
		Play.Start("Menu");
		GuiButton button = new GuiButton("mainMenu/1", 0, 320, 1);
		int fired = 0;
		button.ButtonPressedEvent += id => fired = id;
		Touch(button, 350, 500);
		Assert.Equal(0, fired);
		Touch(button, 350, 350);
		Assert.Equal(1, fired);
		Texture2D art = Resources.Load<Texture2D>("mainMenu/1"); // placed by x and y, and by its size too
		foreach (GuiButton placed in new[] { new GuiButton(art, 0, 320, 2), new GuiButton(art, 0, 320, 480, 60, 3) })
		{
			placed.ButtonPressedEvent += id => fired = id;
			Touch(placed, 350, 350);
			Assert.Equal(placed.ButtonId, fired);
		}
	}
}
