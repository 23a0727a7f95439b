using System.Collections.Generic;
using UnityEngine;
using static ChestReward;

public partial class SpinController : MonoBehaviour
{
    public SpinConfigurator SpinConfigurator { get; private set; }

    public void Init()
    {
        // Init has to run before any round is built or cleared, because these lists start out
        // null.
        roundSpinGlowPieces = new List<SpinPieceGlow>();
        roundSpinPieces = new List<SpinPiece>();

        separatorList = new List<GameObject>();

        // The number of rounds comes from the current live event's carnival configuration.
        SpinConfigurator = LiveEventManager.Instance.currentEvent.GetCarnival().SpinConfiguratorSO;

        maxRounds = SpinConfigurator.rounds.Count;
    }

    public void StartNewRound()
    {
        GenerateRoundRewards(actualRound);
    }

    /// <summary>
    /// Genera una ronda de SpinPieces a partir de la configuracion
    /// de la ronda _round
    /// </summary>
    public void GenerateRoundRewards(int _round)
    {
        if (SpinConfigurator != null)
        {
            ClearSpin();
            // _round must be a valid index into rounds.
            SpinRound spinRound = SpinConfigurator.rounds[_round];

            /// Calculamos la suma del peso de los premios para poder hacer luego la
            /// comprobacion porcentual didactica del peso de cada premio
            float sumRoundWeight = 0;

            foreach (SpinPrize prize in spinRound.prizes)
            {
                sumRoundWeight += prize.visualWeight;
            }

            /// Generamos los premios
            float initAngle = 0;
            float groupAngle = -180;

            /// generamos el premio
            foreach (SpinPrize prize in spinRound.prizes)
            {
                SpinPiece spinPiece = Instantiate<SpinPiece>(spinPieceTemplate);

                /// generamos el cada fragmento de glow
                SpinPieceGlow spinPieceGlow = Instantiate<SpinPieceGlow>(spinPieceGlowTemplate);
                spinPieceGlow.gameObject.SetActive(true);
                spinPieceGlow.transform.SetParent(this.transform, false);

                RewardCollection rewardCollection = null;

                // Dead prizes get no rewards, so their rewardCollection stays null.
                if (!prize.isDead)
                {
                    RewardsRegistry rewardsRegistry = GenerateRewardRegistry(prize);

                    if (rewardsRegistry.HasRewards() == true)
                    {
                        // Only the first collection in order is used for the slice.
                        rewardCollection = rewardsRegistry.GetAllRewardsInOrder()[0];
                    }
                }

                spinPiece.rewardCollection = rewardCollection;

                /// generamos la configuracion del SpinPiece
                spinPiece.prize = prize;
                spinPiece.gameObject.SetActive(true);
                // This is the count before this piece is added, so it works as the piece's index.
                spinPiece.totalPieces = roundSpinPieces.Count;
                spinPiece.sumRoundWeight = sumRoundWeight;
                spinPiece.Glow = spinPieceGlow;
                spinPiece.transform.SetParent(this.transform, false);
                spinPiece.ConfigureSpinPiece(initAngle);

                ///generamos el separador
                GameObject separatorPiece = Instantiate(separator);
                separatorPiece.gameObject.SetActive(true);
                // Separators hang under the parent, not under this transform, so they are kept in
                // separatorList for ClearSpin to destroy.
                separatorPiece.transform.SetParent(this.transform.parent, false);
                separatorPiece.transform.localEulerAngles = new Vector3(0, groupAngle, 0);
                separatorPiece.transform.localPosition = new Vector3(0, -0.25f, 0);
                separatorList.Add(separatorPiece);
                // Each slice starts where the previous one ended. A realPieceWeight of 0.25 moves
                // the next start by 90 degrees.
                initAngle = initAngle + spinPiece.realPieceWeight * 360;
                groupAngle = groupAngle + spinPiece.realPieceWeight * 360;
                roundSpinGlowPieces.Add(spinPieceGlow);
                roundSpinPieces.Add(spinPiece);
            }
        }
    }

    private RewardsRegistry GenerateRewardRegistry(SpinPrize _prize)
    {
        string itemOrLootTable = _prize.itemOrLootTable;

        ChestReward.ChestRewardInfo chestRewardInfo = new ChestReward.ChestRewardInfo();

        /// construimos la info de recompensa
        ItemOrLootTable chestReward = new ItemOrLootTable();
        chestReward.itemOrPath = itemOrLootTable;
        // Each prize rolls its item or loot table exactly once.
        chestReward.quantityOrRolls = 1;
        chestReward.rarity = _prize.rarity;
        chestRewardInfo.ramdomContent.Add(chestReward);

        int tweakedMetalevel = GameFSM.gameData.GetFightersTweakedMetalevel();

        return rewardGenerator.GenerateReward(chestRewardInfo, tweakedMetalevel, string.Empty, false, true);
    }

    private float GetDeadSliceWeightReduction()
    {
        // The curve is read at the retries of the current round only. NextRound and GoBackSpin set
        // that count back to 0.
        float reduction = deadReductionChancesByRetry.Evaluate(roundRetries);

        return reduction;
    }

    public int GenerateAndGetRewardAngle()
    {
        //Varibale final que calculará el grado de posición
        int finalRadialPos = 0;
        float totalRoundWeight = 0;

        foreach (SpinPiece spinPiece in roundSpinPieces)
        {
            if (spinPiece.prize.isDead)
            {
                // Dead slices count at their realWeight scaled by the retry curve, so they get
                // less likely as retries in this round add up. The same scaling has to be used in
                // the loop below, or the roll could run past the total.
                totalRoundWeight = totalRoundWeight + spinPiece.prize.realWeight * GetDeadSliceWeightReduction();
            }
            else
            {
                totalRoundWeight = totalRoundWeight + spinPiece.prize.realWeight;
            }
        }

        //Primero sacamos un número aleatorio
        float valueRandom = Random.Range(0, totalRoundWeight);

        //Declaramos una varaible para pillar el SpinPiece como referencia
        SpinPiece pieceTarget = null;

        //Variable para ir sumando los weights finales(al quitar posibles muertos)
        float realCurrentWeigh = 0;

        //Como los muertos pueden estar en diferentes posición necesitamos ordenar los pesos para saber en qué posición se encuentra el valor
        List<SpinPiece> spinListOrder = OrderPrizesListByWeight(roundSpinPieces);

        //Para cada SpinPiece ordenado
        foreach (SpinPiece posPiece in spinListOrder)
        {
            if (posPiece.prize.isDead)
            {
                realCurrentWeigh = realCurrentWeigh + posPiece.prize.realWeight * GetDeadSliceWeightReduction();
            }
            else
            {
                realCurrentWeigh = realCurrentWeigh + posPiece.prize.realWeight;
            }

            //Muy importante sacamos la posición que tiene el valor random sacado sin haber sido modificado
            if (valueRandom <= realCurrentWeigh)
            {
                pieceTarget = posPiece;
                //Reset al peso total
                realCurrentWeigh = 0;
                //Reseteamos el random
                valueRandom = 0;
                break;
            }
        }

        //Si hemos salido bien podemos hacer el calculo de su nueva posición radial teniendo en cuenta el valor mínimo y máximo sacado antes en gamemaster
        if (pieceTarget != null)
        {
            //Cogemos el Random.range más óptimo basado en un 15% de su longitud
            float randomMaxValue = (pieceTarget.initRadialPos - pieceTarget.finalRadialPos) * 0.15f;
            finalRadialPos = (int)Random.Range(pieceTarget.finalRadialPos + randomMaxValue, pieceTarget.initRadialPos - randomMaxValue);
        }

        // This stays 0 when no piece was picked, for example when the round has no pieces.
        return finalRadialPos;
    }

    /// <summary>
    /// This sorts the passed list itself by realWeight from heaviest to lightest, because newList
    /// refers to the same list. Called with roundSpinPieces, it also changes the order that
    /// GetSpinPieces returns.
    /// </summary>
    public List<SpinPiece> OrderPrizesListByWeight(List<SpinPiece> _spinPieces)
    {
        List<SpinPiece> newList = new List<SpinPiece>();
        newList = _spinPieces;

        for (int i = 0; i < newList.Count; i++)
        {
            for (int x = i + 1; x < newList.Count; x++)
            {
                SpinPiece spin1 = newList[i];
                SpinPiece spin2 = newList[x];

                if (spin1.prize.realWeight <= spin2.prize.realWeight)
                {
                    SpinPiece i2 = spin1;
                    newList[i] = newList[x];
                    newList[x] = i2;
                }
            }
        }
        return newList;
    }

    public void ClearSpin()
    {
        foreach (SpinPiece sp in roundSpinPieces)
        {
            Destroy(sp.gameObject);
        }

        foreach (SpinPieceGlow sp in roundSpinGlowPieces)
        {
            Destroy(sp.gameObject);
        }

        roundSpinGlowPieces.Clear();

        foreach (GameObject go in separatorList)
        {
            Destroy(go);
        }

        separatorList.Clear();
        roundSpinPieces.Clear();
    }

    public void NextRound()
    {
        actualRound++;
        roundRetries = 0;

        if (!IsFinalRound())
        {
            StartNewRound();
        }
    }

    public bool IsFinalRound()
    {
        // This is true once actualRound is one past the last configured round. NextRound then
        // builds nothing.
        return actualRound == maxRounds;
    }

    public List<SpinPiece> GetSpinPieces()
    {
        return roundSpinPieces;
    }


    //Con este otro tenemos que debemos
    //destruir nuestros spin pieces en curso
    //pone la ronda anterior
    //el número total de roundRetry a 0 ya que estamos de nuevo en el inicio de la ronda
    //Generar toda la ronda
    public void ResetSpin()
    {
        GoBackSpin();
        NextRound();
    }

    public void GoBackSpin()
    {
        // Setting -1 lets the NextRound in ResetSpin step up to round 0 and build it.
        actualRound = -1;
        actualRetrys = 0;
        roundRetries = 0;
        ClearSpin();
    }

    public void AddRetry()
    {
        // actualRetrys counts across the whole run, while roundRetries drives the dead-slice curve
        // for one round.
        actualRetrys++;
        roundRetries++;
    }
}
