/*
 * Holds two training sliders, a back and a front bar, and a DOTween sequence kept alongside them.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public partial class TrainingProgressSlider
{
    public Slider trainBackSlider;
    public Slider trainFrontSlider;
    public DG.Tweening.Sequence trainingBars;
}
