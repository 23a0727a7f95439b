/*
 * A dropdown whose options are the pixel rows of its target RawImage texture, one swatch per row.
 * Each option and the main graphic show a row by pointing a zero-size UV rect at that row's
 * centre. When the value changes, the selected index is turned into ChannelValue through
 * ClanBannerBlitter.ConvertSwatchIndex.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class UISwatch : Dropdown
{
	private bool isSetup = false;
	private int swatchCount;
	private RawImage rawImage;
	private int itemCounter;

	private byte channelValue;
	public byte ChannelValue {
		get{ return channelValue; }
	}

	protected override void Start()
	{
		if (Application.isPlaying && !isSetup)
			Setup();
        
		base.Start();
	}
	protected override GameObject CreateDropdownList(GameObject template)
	{
		// Reset so that items created in this list line up with texture rows from 0 in creation
		// order.
		itemCounter = 0;
		return base.CreateDropdownList(template);
	}

	protected override DropdownItem CreateItem(DropdownItem itemTemplate)
	{
		DropdownItem item = base.CreateItem(itemTemplate);

		RawImage img = item.toggle.targetGraphic.GetComponent<RawImage>();
		if (img != null){
			img.uvRect = GetUVRectForIndex(itemCounter);
		}
        
		itemCounter++;
		
		return item;
	}

	public void OnValueChanged(int newValue)
	{
		if (!isSetup)
			Setup();
		if (newValue != this.value)
			this.value = newValue;

		if(rawImage != null){
			rawImage.uvRect = GetUVRectForIndex(newValue);
		}
		channelValue = ClanBannerBlitter.ConvertSwatchIndex((byte)this.value, swatchCount);
	}
	private void Setup()
	{
		isSetup = true;

		// Without a RawImage, no options are built and swatchCount stays 0.
		rawImage = targetGraphic.GetComponent<RawImage>();
		if (rawImage != null)
		{
			swatchCount = targetGraphic.mainTexture.height;
			List<OptionData> options = new List<OptionData>();
			for (int i = 0; i < swatchCount; i++)
			{
				options.Add(new OptionData());
			}

			ClearOptions();
			AddOptions(options);
		}
	}

	private Rect GetUVRectForIndex(int index)
	{
		// Row 0 is at the top: with 4 swatches, index 0 samples v = 1 - 0.125 = 0.875 and index 3
		// samples 0.125.
		return new Rect(0.5f, 1f - ((index + 0.5f) * 1f / swatchCount), 0f, 0f);
	}
}
