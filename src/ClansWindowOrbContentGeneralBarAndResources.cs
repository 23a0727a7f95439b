/*
 * Fills a clan orb storage panel: each of four orb colours gets a bar width proportional to its
 * stored amount over the clan building's capacity and a white count label, and a summary label
 * shows the combined total against that capacity.
 */
using UnityEngine;
using UnityEngine.UI;
public partial class ClansWindowOrbContentGeneralBarAndResources : MonoBehaviour
 {
 #region MonoBehaviour Callbacks

        /// <summary>
        /// Reads the capacity once and takes the bar width from blueOrbs' parent, then uses both
        /// for every colour; amounts are not clamped, so an amount above capacity gives a bar wider
        /// than that parent.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
public void Initialize( ){
            ClanBuilding clanBuilding = CityManager.Instance.FindBuilding( UniqueBuildingTypes.CLAN ) as ClanBuilding;
            int maxCapacity = clanBuilding.GetMaxCapacity( );
            Vector2 sizeDelta = blueOrbs.transform.parent.GetComponent< RectTransform >( ).sizeDelta;
            float barWidth = sizeDelta.x;

            int blueAmount = GFFResourcesManager.Instance.GetResource( ResourceTypes.CLAN_BLUE_ORB, true );
            // The float cast keeps the ratio fractional: with a 200-unit parent, 30 blue orbs and
            // capacity 120, the width is 200 * 0.25 = 50.
            blueOrbs.preferredWidth = barWidth * ( ( float ) blueAmount / maxCapacity );
            blueText.color = Color.white;
            blueText.text = blueAmount.ToString( );

            int pinkAmount = GFFResourcesManager.Instance.GetResource( ResourceTypes.CLAN_PINK_ORB, true );
            pinkOrbs.preferredWidth = barWidth * ( ( float ) pinkAmount / maxCapacity );
            pinkText.color = Color.white;
            pinkText.text = pinkAmount.ToString( );

            int orangeAmount = GFFResourcesManager.Instance.GetResource( ResourceTypes.CLAN_ORANGE_ORB, true );
            orangeOrbs.preferredWidth = barWidth * ( ( float ) orangeAmount / maxCapacity );
            orangeText.color = Color.white;
            orangeText.text = orangeAmount.ToString( );

            int greenAmount = GFFResourcesManager.Instance.GetResource( ResourceTypes.CLAN_GREEN_ORB, true );
            greenOrbs.preferredWidth = barWidth * ( ( float ) greenAmount / maxCapacity );
            greenText.color = Color.white;
            greenText.text = greenAmount.ToString( );

            // Sums the four amounts already read, so the label matches the bars, e.g. "90/120".
            storage.text = string.Format( "{0}/{1}", ( blueAmount + pinkAmount + orangeAmount + greenAmount ).ToString( ), maxCapacity.ToString( ) );
        }
 #endregion
}
