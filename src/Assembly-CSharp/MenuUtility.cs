/// <summary>
/// Static helpers that fill UI sprites and labels for a cat character by id. Sprite names are built
/// from the id padded to two digits, so id 7 gives crisis_player_07a. The name comes from the
/// user's character list, and the skill icon is hidden when master data gives skill ID 0.
/// </summary>
public static class MenuUtility {
    public static void SetNekoStandImage(UISprite sprite, int neko_id) {
        sprite.spriteName = "crisis_player_" + neko_id.ToString("D2") + "a";
    }

    public static void SetNekoFaceImage(UISprite sprite, int neko_id) {
        sprite.spriteName = "playercat_icon_" + neko_id.ToString("D2");
    }

    public static void SetNekoName(UILabel label, int neko_id) {
        label.text = SingletonMonoBehaviour<Global>.Instance.User.Characters.FindID(neko_id).Name;
    }

    public static void SetNekoSkillIconImage(UISprite sprite, int neko_id) {
        MasterCharacter.Detail detail = SingletonMonoBehaviour<MasterData>.Instance.Characters.FindID(neko_id);
        if (detail.skill.ID == 0) {
            sprite.gameObject.SetActive(false);
            return;
        }
        sprite.gameObject.SetActive(true);
        sprite.spriteName = detail.skill.filename;
    }

    public static void SetNekoShotIconImage(UISprite sprite, int neko_id) {
        sprite.spriteName = "shot_i_" + neko_id.ToString("D2") + "_3";
    }
}
