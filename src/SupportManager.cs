/*
 * Prepares navigation paths for support missions. LoadSupportPath checks the current mission's
 * type, and only for Support1 finds the support row named after the current mission, instantiates
 * each path prefab it lists under NavigationPath and numbers them as zones. isSupport and
 * CurrentSupportConfig expose the result.
 */
using UnityEngine;
using System.Collections.Generic;

public class SupportManager
{
    private SupportConfig _supportConfig;

    public void LoadSupportPath()
    {
        MissionManager _missionManager = Main.Instance.MissionManager;

        // Reset on each call so a previous support mission does not carry over.
        _isSupport = false;
        if (_missionManager.CurrentMissionData.Type == MissionData.eType.Support1)
        {
            _isSupport = true;
        }

        if (_isSupport)
        {
            GameObject _pathObject;
            List<object> _sdList = ConfigDataUtil.LoadAndImportData(AssetManager.Instance.ResourceManager, "Data/MissionDataSupport");

            List<string> _pathList = new List<string>();

            _supportConfig = new SupportConfig();

            int size = _sdList.Count;
            string partName = "support" + Random.Range(1, 3);
            partName = _missionManager.CurrentMission;
            for (int i = 0; i < size; ++i)
            {
                SupportConfig data = _sdList[i] as SupportConfig;
                // Every row with a matching name replaces _supportConfig and appends its paths;
                // with no match the config stays an empty SupportConfig and no paths load.
                if(data.Name == partName)
                {
                    _supportConfig = data;
                    // PathCount picks how many of Path0 to Path10 are used, in order; values above
                    // 11 add nothing more.
                    for(int k = 0 ; k < _supportConfig.PathCount ; ++k)
                    {
                        if(k == 0)
                        {
                            _pathList.Add(_supportConfig.Path0);
                        }
                        if(k == 1)
                        {
                            _pathList.Add(_supportConfig.Path1);
                        }
                        if(k == 2)
                        {
                            _pathList.Add(_supportConfig.Path2);
                        }
                        if(k == 3)
                        {
                            _pathList.Add(_supportConfig.Path3);
                        }
                        if(k == 4)
                        {
                            _pathList.Add(_supportConfig.Path4);
                        }
                        if(k == 5)
                        {
                            _pathList.Add(_supportConfig.Path5);
                        }
                        if(k == 6)
                        {
                            _pathList.Add(_supportConfig.Path6);
                        }
                        if(k == 7)
                        {
                            _pathList.Add(_supportConfig.Path7);
                        }
                        if(k == 8)
                        {
                            _pathList.Add(_supportConfig.Path8);
                        }
                        if(k == 9)
                        {
                            _pathList.Add(_supportConfig.Path9);
                        }
                        if(k == 10)
                        {
                            _pathList.Add(_supportConfig.Path10);
                        }
                    }
                }
            }

            // Zone numbers follow list order: the third path loaded and all its child
            // NavigationNodes get zone 2.
            for(int k = 0 ; k < _pathList.Count ; ++k)
            {
                _pathObject = Object.Instantiate(Resources.Load(_pathList[k])) as GameObject;
                _pathObject.transform.parent = NavigationPath.Instance.transform;
                _pathObject.GetComponent<NavigationZone>().zone = k;
                List<NavigationNode> nodeList = new List<NavigationNode>(_pathObject.GetComponentsInChildren<NavigationNode>());
                foreach (NavigationNode node in nodeList)
                {
                    node.zone = k;
                }
            }
        }
    }
    /// <summary>
    /// Only assigned inside the support branch, so after a non-support call it still holds the
    /// config from the last support mission, or null if there was none.
    /// </summary>
    public SupportConfig CurrentSupportConfig
    {
        get { return _supportConfig; }
    }
    private bool _isSupport;
    public bool isSupport { get { return _isSupport; } }
}
