/*
 * Fields of the partial GFFSlotUI class: border, icon, level, stat and type images and texts, a
 * selected-border sprite, a black-and-white material and the graphics whose material can be
 * switched, plus content objects, an info button and a thumbnail flag.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public partial class GFFSlotUI
{
    public Material blackAndWhiteMaterial;
    public Image border;
    public GameObject content;
    public GameObject cross;
    public Image disabledText;
    public Thumbnail icon;
    public MaskableGraphic[] imagesToChangeMaterial;
    public RebornButton infoButton;
    public GameObject isEspecial;
    public Sprite itemSelectedBorder;
    public Text level;
    public Image levelBox;
    public bool showThumbnailAlways;
    public Image statImg;
    public Image typeCircle;
    public Text value;
}
