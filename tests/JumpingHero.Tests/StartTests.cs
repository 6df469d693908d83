/*
 * Checks the state right after start: the home panel and its buttons are active, the coin layer is
 * hidden and every active Skin has a sprite. After one second the first ground is the born point,
 * and the player rests within its land with zero velocity.
 */
using System.Linq;
using UnityEngine;
using UnityEngine.Hosting;
using Xunit;

public class StartTests : GameTest
{
	[Fact]
	public void StartShowsTheHomeScreenWithThePlayerOnTheStartGround()
	{
		Assert.True(UIManager.Instance.PanelGameHome.activeInHierarchy);
		foreach (string name in new[] { "BtnStart", "BtnRateInHome", "BtnSetting", "BtnRole", "BtnShareInHome", "BtnPhotoAlbum" })
			Assert.NotNull(Active(name));
		Assert.False(UIManager.Instance.LayerCoin.gameObject.activeInHierarchy);
		Skin[] skins = Engine.Objects.Where(o => o.activeInHierarchy).Select(o => o.GetComponent<Skin>()).Where(s => s != null).ToArray();
		Assert.NotEmpty(skins);
		foreach (Skin skin in skins)
			Assert.NotNull(skin.GetComponent<SpriteRenderer>().sprite);
		Engine.Run(1);
		Ground born = MapGenerator.Instance.GroundList[0].GetComponent<Ground>();
		Assert.True(born.IsBornPoint);
		Bounds land = born.Lands[0].GetComponent<SpriteRenderer>().bounds;
		Vector3 player = RoleManager.Instance.PlayerTransform.position;
		Assert.InRange(player.x, land.min.x, land.max.x);
		Assert.Equal(Vector2.zero, RoleManager.Instance.PlayerRigidbody.velocity);
		Assert.Empty(Errors());
	}
}
