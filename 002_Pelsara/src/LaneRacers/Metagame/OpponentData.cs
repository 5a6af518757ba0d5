/*
 * Builds one opponent racer from a sheet record: a body type from the gender, an outfit, character
 * data, a vehicle and a skin. Null record fields are filled at random from the character factory,
 * the vehicle configs or the skin library. Because of this, the same record can produce a
 * different opponent each time it is built.
 */
using Pelsara.Framework.Core.ServiceLocator;
using Pelsara.LaneRacers.Gameplay;
using Pelsara.LaneRacers.Gameplay.Characters;
using Pelsara.LaneRacers.Graphics.Character;
using Pelsara.LaneRacers.Sheets;
using Pelsara.LaneRacers.UI.PlayerLabels;
using UnityEngine;

namespace Pelsara.LaneRacers.Metagame
{
    [System.Serializable]
    public class OpponentData
    {
        [Inject] CharacterFactory characterFactory;

        public CharacterData CharacterData;
        public VehicleConfig VehicleConfig;
        public VehicleSkin VehicleSkin;
        public BodyType BodyType;
        public Locale Locale;

        public OpponentData(OpponentsRecord opponentsRecord)
        {
            // Injection has to come first because characterFactory is used below for both the
            // outfit and the character id.
            ServiceInjector.InjectInto(this);
            this.Locale = opponentsRecord.Country;

            // Only the exact string "Male" gives a male body; any other value, including null or
            // "male", gives Female.
            if (opponentsRecord.Gender=="Male")
            {
                this.BodyType = BodyType.Male;
            }
            else
            {
                this.BodyType = BodyType.Female;
            }

            CharacterOutfit characterOutfit;
            // A random outfit is chosen only when all three slots are null. If any one slot is
            // set, all three are added as given, nulls included.
            if (opponentsRecord.Head == null && 
                opponentsRecord.Shirt == null && 
                opponentsRecord.Pants == null)
            {
                characterOutfit = this.characterFactory.GetRandomOutfit(this.BodyType);
            }
            else
            {
                characterOutfit = new CharacterOutfit();
                characterOutfit.Items.Add(opponentsRecord.Head);
                characterOutfit.Items.Add(opponentsRecord.Shirt);
                characterOutfit.Items.Add(opponentsRecord.Pants);
            }


            this.CharacterData = new CharacterData();
            this.CharacterData.CharacterId = this.characterFactory.CharacterConfigs.GetCharacter(this.BodyType);
            this.CharacterData.CharacterOutfit = characterOutfit;
            this.CharacterData.Name = opponentsRecord.Name;
            this.CharacterData.Locale = opponentsRecord.Country;

            // Vehicle
            if (opponentsRecord.Vehicle == null)
            {
                // The vehicle is settled before the skin because a random skin is picked for this
                // specific vehicle config.
                this.VehicleConfig = VehicleConfigs.GetRandomVehicle();
            }
            else
            {
                this.VehicleConfig = opponentsRecord.Vehicle;
            }

            if (opponentsRecord.Skin == null)
            {
                this.VehicleSkin = VehicleSkinLibrary.GetRandomSkin(this.VehicleConfig);
            }
            else
            {
                this.VehicleSkin = opponentsRecord.Skin;
            }
        }
    }
}
