/*
 * Shows a rank-upgrade popup whose sprite and name come from PVPData for a given level. Start
 * begins a two-second wait, after which closing is allowed and the close prompt appears; a click
 * then sends a notice and hides the popup.
 */
using UnityEngine;
using System.Collections;

public class TianTiRankUpgrade : MonoBehaviour
{
    public UISprite rankSprite;
    public UILabel rankName;

    public GameObject closeLabelOBJ;
    public GameObject closePanelLabelOBJ;

    private TianTiRankUpgradeReflective tianTiRankUpgradeReflective;

    /// <summary>
    /// Stays false for the first two seconds, so clicks on the close label during that time do
    /// nothing.
    /// </summary>
    private bool canClose;

    // Use this for initialization
    void Start()
    {
        tianTiRankUpgradeReflective = new TianTiRankUpgradeReflective();

        StartCoroutine(ShowEffect());

        UIEventListener.Get(closeLabelOBJ).onClick = Close;
    }

    IEnumerator ShowEffect()
    {
        yield return new WaitForSeconds(2);

        canClose = true;
        closePanelLabelOBJ.SetActive(true);
    }

    // Update is called once per frame
    void Update()
    {

    }

    public void SetData(int level)
    {
        rankSprite.spriteName = PVPData.GetInstance().GetTianTiIcon(level);
        rankName.text = PVPData.GetInstance().GetTianTiLevelName(level);
    }

    public void Close(GameObject obj)
    {
        if (canClose)
        {
            tianTiRankUpgradeReflective.CMD = 10014;
            ProtocolMessage.GetInstance().Notice(tianTiRankUpgradeReflective);

            gameObject.SetActive(false);
        }
    }
}
