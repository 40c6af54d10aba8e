using Xunit;
public class Smoke { [Fact] public void Runs() { Host.Start("/tmp/t/p.txt"); Host.Run("wait 7"); Assert.Equal("Loading1", UnityEngine.Player.scene); } }
