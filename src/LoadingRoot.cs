/*
 * Builds a loading screen in one of three looks. Creat instantiates the prefab and Init activates
 * the child for the chosen type. The Mark type also picks the Chinese or the other logo from the
 * current language and shows one of five localized tips.
 */
using UnityEngine;

public class LoadingRoot : MonoBehaviour {

    public GameObject loadingRound;
    public GameObject loadingPage;
    public GameObject loadingMark;
    public UILabel textlabel;

    public GameObject logo;
    public GameObject logo_en;

    private PageType type;

    //=============================
    public enum PageType{
        Round=0,
        Girl,
        Mark,
    }


   public void Init(PageType _type) {
       type = _type;
       if (type == PageType.Round) {
           loadingRound.SetActive(true);
       }
       else if (type == PageType.Girl) {
           loadingPage.SetActive(true);
       }
       else if (type == PageType.Mark) {
           loadingMark.SetActive(true); 
           // Any language other than exactly "Chinese" shows the other logo.
           if (Localization.language == "Chinese") {
               logo_en.SetActive(false);
               logo.SetActive(true);
           }
           else {
               logo.SetActive(false);
               logo_en.SetActive(true);
           }
           // Integer Random.Range(0, 5) gives 0 to 4, one value per tip, so each tip has about a
           // 20 percent chance.
           float tmp = Random.Range(0, 5);
           if (tmp < 1) {
               textlabel.text = Localization.Get("面对艰巨任务时，使用道具能让你快速通关");
           }
           else if (tmp < 2) {
               textlabel.text = Localization.Get("使用医疗包可恢复生命");
           }
           else if (tmp < 3) {
               textlabel.text = Localization.Get("使用手雷可造成大范围伤害");
           }
           else if (tmp < 4) {
               textlabel.text = Localization.Get("使用暴击将敌人一击毙命");
           }
           else {
               textlabel.text = Localization.Get("远距离时请使用狙击枪");
           }
       }
   }

   void Update() {
   }



    public static void Creat(PageType type) {

        GameObject load = (GameObject)Main.Instance.ResourceManager.LoadAsset("Prefabs/Menus/LoadingRoot", typeof(GameObject));
        // Unlike the other Creat helpers, this copy is instantiated at the scene root rather than
        // added under the UI root.
        GameObject newLoad = (GameObject)Instantiate(load);
        LoadingRoot root = newLoad.GetComponent<LoadingRoot>();
        root.Init(type);

    }
}
