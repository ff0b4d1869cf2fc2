using UnityEngine;
using Xunit;

public class GuiButtonTests
{
	[Fact]
	public void ATapInsideFiresTheButtonAndATouchEndingOutsideDoesNot()
	{
		Play.Start("Menu");
		GuiButton button = new GuiButton("mainMenu/1", 0, 320, 1);
		int fired = 0;
		button.ButtonPressedEvent += id => fired = id;
		Touch began = new Touch { position = new Vector2(100, 800 - 350), phase = TouchPhase.Began };
		Touch endedOutside = new Touch { position = new Vector2(100, 800 - 500), phase = TouchPhase.Ended };
		EngineHost.RunFrame(new[] { began });
		button.HandleInput();
		EngineHost.RunFrame(new[] { endedOutside });
		button.HandleInput();
		Assert.Equal(0, fired);
		Touch ended = new Touch { position = new Vector2(100, 800 - 350), phase = TouchPhase.Ended };
		EngineHost.RunFrame(new[] { began });
		button.HandleInput();
		EngineHost.RunFrame(new[] { ended });
		button.HandleInput();
		Assert.Equal(1, fired);
	}
}
