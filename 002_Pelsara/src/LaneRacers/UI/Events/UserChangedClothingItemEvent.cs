/*
 * Records which customization item the user picked and the character slot it applies to. Only the
 * constructor sets both values, because the property setters are private.
 */
namespace Pelsara.LaneRacers.UI.Events
{
  using JetBrains.Annotations;
  using Pelsara.LaneRacers.Gameplay.Characters;

  /// <summary>
  /// The user has changed a clothing item on the character.
  /// </summary>
  [PublicAPI]
  public class UserChangedClothingItemEvent
  {
    [PublicAPI]
    public UserChangedClothingItemEvent(CustomizationItem targetCustomizationItem, CharacterSlot targetCharacterSlot)
    {
      this.CustomizationItem = targetCustomizationItem;
      this.CharacterSlot = targetCharacterSlot;
    }

    [PublicAPI]
    public CustomizationItem CustomizationItem { get; private set; }

    [PublicAPI]
    public CharacterSlot CharacterSlot { get; private set; }
  }
}
