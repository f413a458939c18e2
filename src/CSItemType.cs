/*
 * Static lookup tables that group item subcategories under three categories and give each
 * subcategory a tab icon name.
 */
using UnityEngine;
using System.Collections.Generic;

public class CSItemType 
{
	public CSItemType() { }

	/// <summary>
	/// Each list keeps its written order, so subcategories come back in that order. Both
	/// dictionaries are public, mutable and shared by every caller.
	/// </summary>
	public static Dictionary<ItemCategoryType, List<ItemSubcategoryType>> CategoryHierarchy = new Dictionary<ItemCategoryType, List<ItemSubcategoryType>>() {
		{ItemCategoryType.Characters, new List<ItemSubcategoryType>() {ItemSubcategoryType.CharacterFoo, ItemSubcategoryType.CharacterPet, ItemSubcategoryType.CharacterEnemy}},
		{ItemCategoryType.Objects, new List<ItemSubcategoryType>() {ItemSubcategoryType.ObjectCollectible, ItemSubcategoryType.ObjectHazard, ItemSubcategoryType.ObjectBlock, ItemSubcategoryType.ObjectProp}},
		{ItemCategoryType.Settings, new List<ItemSubcategoryType>() {ItemSubcategoryType.SettingBackground, ItemSubcategoryType.SettingSign, ItemSubcategoryType.SettingSticker}}	
	};

	/// <summary>
	/// Holds an entry for each of the ten subcategories in CategoryHierarchy, so lookups for those
	/// never miss. Any other key throws KeyNotFoundException when indexed.
	/// </summary>
	public static Dictionary<ItemSubcategoryType, string> SubcategoryTabIcons = new Dictionary<ItemSubcategoryType, string>() {
		{ItemSubcategoryType.CharacterFoo, "Icon_Foos"},
		{ItemSubcategoryType.CharacterPet, "Icon_Pets"},
		{ItemSubcategoryType.CharacterEnemy, "Icon_Enemies"},
		{ItemSubcategoryType.ObjectCollectible, "Icon_Props_Collectible"},
		{ItemSubcategoryType.ObjectHazard, "Icon_Props_Hazard"},
		{ItemSubcategoryType.ObjectBlock, "Icon_Props_Block"},
		{ItemSubcategoryType.ObjectProp, "Icon_Props_Tire"},
		{ItemSubcategoryType.SettingBackground, "Icon_Look_PictureFrame"},
		{ItemSubcategoryType.SettingSign, "Icon_Look_Sign"},
		{ItemSubcategoryType.SettingSticker, "Icon_Look_Flower"},
	};
}
