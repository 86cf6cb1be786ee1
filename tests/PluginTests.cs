using UnityEngine;
using Xunit;

public class PluginTests : Play {
  [Fact]
  public void DialogOkReportsYesAndRemovesThePopup() {
    object result = null;
    var dialog = WP8Dialog.Create("Quit", "Leave the arena?");
    dialog.OnComplete = r => result = r;
    dialog.OnOkDel();
    Host.Frame();
    Assert.Equal(WP8DialogResult.YES, result);
    Assert.Null(GameObject.Find("WP8Dialog"));
  }
}
