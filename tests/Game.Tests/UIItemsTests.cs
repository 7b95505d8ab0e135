using UnityEngine;
using UnityEngine.UI;
using Xunit;
using static Game.Tests.SysKit;

namespace Game.Tests
{
    // Pools of UI items and the progress bar.
    public class UIItemsTests : SysTest
    {
        [Fact]
        public void PooledItemsGoToTheListAndComeBackCleared()
        {
            var prefab = Host.MakePrefab(() => new GameObject("Planet")).AddComponent<UIPlanetView>();
            var list = Make<RectTransform>("List");
            var store = new GameObject("Store");
            var pool = new UIPool<UIPlanetView>(prefab, list, 2, store);

            var a = pool.Get();
            var b = pool.Get();
            var c = pool.Get(); // none left: a new one
            Assert.Equal((list, list, list), (a.transform.parent, b.transform.parent, c.transform.parent));
            Assert.Equal(3, pool.GetActived().Count);

            b.Set("_origin", new LevelController.Planet());
            pool.Destroy(b);
            Assert.Equal((store.transform, false, null), (b.transform.parent, b.gameObject.activeSelf, b.Origin));
            Assert.Same(b, pool.Get());
        }

        [Fact]
        public void ProgressBarHoldsTheOldValueThenFillsToTheClampedTarget()
        {
            var slider = Make<Slider>("Bar");
            var bar = slider.gameObject.AddComponent<UIProgressBar>();

            bar.SetData(100, 1, 40, true);
            Host.Run(1.9f, Dt);
            Assert.Equal(40f, slider.value);
            Host.Run(0.8f, Dt);
            Assert.Equal(5f, slider.value, 3); // never under a twentieth of the maximum

            bar.SetData(10, 50, 0, false);
            Assert.Equal(10f, slider.value);
        }
    }
}
