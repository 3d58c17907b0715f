using System.Collections.Generic;
using ObteVex;
using UnityEngine;
using Xunit;

namespace Tests.Start
{
	// KSTableUtil binds a list to the rows of its wrap content, copying its first row when the list
	// is longer than the rows it has.
	[Collection("Engine")]
	public class TableTests
	{
		[Fact]
		public void ShortTableGrowsARowPerEntryAndBindsEachIndex()
		{
			EngineHost.Reset();
			GameObject goTable = new GameObject("Tb_List");
			GameObject goScroll = new GameObject("ScrollView");
			goScroll.transform.SetParent(goTable.transform, false);
			goScroll.AddComponent<UIScrollView>();
			GameObject goWrap = new GameObject("Wrap");
			goWrap.transform.SetParent(goScroll.transform, false);
			goWrap.AddComponent<UIWrapContent>().itemSize = 80;
			new GameObject("Row").transform.SetParent(goWrap.transform, false);

			KSTableUtil table = goTable.AddComponent<KSTableUtil>();
			var bound = new List<int>();
			table.SetInit((go, wrapIndex, realIndex) => bound.Add(realIndex), 3);

			Assert.Equal(3, table.WrapContent.transform.childCount);
			bound.Sort();
			Assert.Equal(new[] { 0, 1, 2 }, bound);
			Assert.Equal(-160f, table.GetContent(2).localPosition.y);
		}
	}
}
