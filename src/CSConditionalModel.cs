/*
 * Describes a conditional block: a sequence whose category index selects a category type from a
 * choice list, and through it the parameter type. Its icons come from that category and from the
 * parameter index.
 */
using UnityEngine;
using Newtonsoft.Json;

public class CSConditionalModel : CSSequenceModel {
  protected int mCategoryIndex;
  protected CSConditionalCategoryType mCategoryType = CSConditionalCategoryType.ConditionalScriptable; 

  public CSConditionalModel() : this(0, 0) { }

  public CSConditionalModel(int categoryIndex, int parameterIndex) {
    // The category is set first so the parameter type is in place before the parameter index is
    // applied.
    SetCategoryByIndex(categoryIndex);
    SetParameterByIndex(parameterIndex);
  }

  public int categoryIndex {
    get { return mCategoryIndex; }
    // Assigning the index, including during deserialization through this public property, rebuilds
    // both the category type and the parameter type.
    set { SetCategoryByIndex(value); }
  }

  [JsonIgnore]
  public CSConditionalCategoryType categoryType {
    get { return mCategoryType; }
    set { mCategoryType = value; }
  }

  public override string name {
    get { return "Conditional"; }
  }

  public override string parameterIconName {
    get { return CSParameterChoices.GetConditionalParameterIconName(categoryType, mParameterIndex); }   
  }

  [JsonIgnore]
  public string categoryIconName {
    get { return CSParameterChoices.ConditionalCategoryChoices[mCategoryIndex].Value; }
  }

  public override System.Type controllerType {
    get { return typeof(CSConditionalController); }
  }

  public override System.Type viewType {
    get { return typeof(CSConditionalView); }
  }

  public void SetCategoryByIndex(int index) {
    mCategoryIndex = index;
    mCategoryType = CSParameterChoices.ConditionalCategoryChoices[mCategoryIndex].Key;
    // The cast goes by underlying value, so each category type value must equal the parameter type
    // it stands for.
    mParameterType = (CSParameterType)mCategoryType;
  }

  public override void SetParameterByIndex(int index) {
    base.SetParameterByIndex(index);
  }
}
