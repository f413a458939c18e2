/*
 * Level data: its name, code repository and placed scriptables; the scriptables list starts empty.
 */
using System.Collections.Generic;

public class CSSceneModel
{
    public string levelName;

    public CSCodeRepo codeRepo;

    public List<CSScriptableModelData> scriptables = new List<CSScriptableModelData>();
}
