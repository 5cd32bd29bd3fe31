using System.Linq;
using GoogleMobileAds.Api;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class ShopTests : GameTest
{
    static UIManager UI
    {
        get { return UIManager.instance; }
    }

    /// <summary>
    /// Opens the store and lets a few frames run before m_storeMgr is returned, so tests read it
    /// only once the store is open.
    /// </summary>
    static StoreManager OpenStore()
    {
        UI.Btn_storeOn();
        Run(0.05f);
        return UI.m_storeMgr;
    }

    [Fact]
    public void Buying_a_character_charges_its_price_saves_it_and_selects_it()
    {
        Data.HaveMoney = 500;
        // Saving here means Saved() later differs from this file only by what the purchase itself
        // saved.
        SaveManager.instance.saveData();
        UI.Btn_player(true);

        UI.Player_number(1);
        Assert.True(UI.m_ObjPlayerBuyConfirm.activeSelf);
        // 500 minus the shown price of 300 leaves the 200 that is checked in the file, in memory
        // and on the money text.
        UI.Btn_Character_Buy();

        Player_GameData saved = Saved();
        Assert.Equal(200, saved.HaveMoney);
        Assert.True(saved.HaveCharacter[1]);
        Assert.False(UI.m_ObjPlayerBuyConfirm.activeSelf);
        Assert.False(UI.m_ObjPlayerBuyButton[1].activeSelf);
        Assert.Equal(1, Data.Selected_Ch_number);
        Assert.Same(UI.m_PlayerImageList[1], UI.m_ImgSelectedPlayer.sprite);
        Assert.Equal("200", UI.m_TxMoney_player.text);
        Assert.Empty(Engine.Errors);
    }

    [Fact]
    public void A_character_too_dear_shows_the_buy_fail_and_buys_nothing()
    {
        // One coin under the price of 300, so Player_number must open the fail popup instead of
        // the confirm.
        Data.HaveMoney = 299;
        UI.Btn_player(true);
        Assert.Equal("300", UI.m_TxPlayerBuyButton[1].text);

        UI.Player_number(1);

        Assert.True(UI.m_ObjPlayerBuyFail.activeSelf);
        Assert.False(UI.m_ObjPlayerBuyConfirm.activeSelf);
        Assert.Equal(299, Data.HaveMoney);
        Assert.False(Data.HaveCharacter[1]);
        UI.Btn_buyfail_confirm();
        Assert.False(UI.m_ObjPlayerBuyFail.activeSelf);
    }

    [Fact]
    public void Selecting_an_owned_character_makes_it_the_runner()
    {
        // Ownership is set in memory only; on opening, the select buttons follow HaveCharacter,
        // enabled for owned characters and disabled for the one already selected.
        Data.HaveCharacter[3] = true;
        UI.Btn_player(true);
        Assert.True(UI.m_BtnPlayerSelect[3].enabled);
        Assert.False(UI.m_BtnPlayerSelect[2].enabled);

        UI.Player_number(3);
        UI.Btn_player(false);
        StartRun();

        Assert.Equal(3, Data.Selected_Ch_number);
        Assert.False(UI.m_BtnPlayerSelect[3].enabled);
        Assert.True(UI.m_BtnPlayerSelect[0].enabled);
        // The player is spawned from the selected prefab, so exactly one active Player object
        // named Player3(Clone) must exist.
        Assert.Equal("Player3(Clone)", Engine.Objects.Single(go => go.activeInHierarchy && go.GetComponent<Player>() != null).name);
        Assert.Empty(Engine.Errors);
    }

    [Fact]
    public void Buying_a_map_charges_its_price_saves_it_and_plays_on_it_but_not_when_too_dear()
    {
        Data.HaveMoney = 499;
        UI.Btn_map(true);
        // 499 is one under the map price of 500, so no confirm opens.
        UI.Btn_MapBuy(1);
        Assert.False(UI.m_ObjMapBuyConfirm.activeSelf);

        Data.HaveMoney = 600;
        SaveManager.instance.saveData();
        UI.Btn_MapBuy(1);
        Assert.True(UI.m_ObjMapBuyConfirm.activeSelf);
        // 600 − 500 = 100 is saved, and the bought map becomes the play map at once.
        UI.Btn_MapBuyConfirm();

        Player_GameData saved = Saved();
        Assert.Equal(100, saved.HaveMoney);
        Assert.True(saved.HaveMap[1]);
        Assert.False(UI.m_ObjMapBuyConfirm.activeSelf);
        Assert.Equal(1, GameManager.instance.m_GameData.m_PlayMapNumber);
        Assert.True(UI.m_ObjSelectedMap[1].activeSelf);
        Assert.False(UI.m_ObjMapBuyButton[1].activeSelf);
        Assert.Equal("100", UI.m_TxMoney_map.text);
        Assert.Empty(Engine.Errors);
    }

    [Fact]
    public void Selecting_an_owned_map_makes_it_the_play_map()
    {
        // Like characters, an owned map's select button is enabled and the current one's is
        // disabled.
        Data.HaveMap[2] = true;
        UI.Btn_map(true);
        Assert.True(UI.m_BtnMapSelect[2].enabled);
        Assert.False(UI.m_BtnMapSelect[1].enabled);
        Assert.Equal("500", UI.m_TxMapBuy[1].text);

        UI.PlayMap_number(2);

        Assert.Equal(2, GameManager.instance.m_GameData.m_PlayMapNumber);
        Assert.True(UI.m_ObjSelectedMap[2].activeSelf);
        Assert.False(UI.m_ObjSelectedMap[0].activeSelf);
        Assert.False(UI.m_BtnMapSelect[2].enabled);
        Assert.True(UI.m_BtnMapSelect[0].enabled);
        Assert.Empty(Engine.Errors);
    }

    [Theory]
    [InlineData("Btn_recover", "RecoverLevel", "m_TxRecover", 1)]
    [InlineData("Btn_recoverTime", "RecoverTimeLevel", "m_TxRecoverTime", 2)]
    [InlineData("Btn_hpdown", "HPdownLevel", "m_TxWindignore", 3)]
    [InlineData("Btn_turboSpeed", "TurboSpeedLevel", "m_TxTurboSpeed", 4)]
    [InlineData("Btn_Norturbo", "NorTurboTimeLevel", "m_TxTurboRecoverTime", 5)]
    public void An_upgrade_charges_the_next_levels_price_and_raises_the_level(string button, string level, string price, int index)
    {
        // The theory reaches each upgrade's level field, price text and button by name through
        // reflection, so each row must match the real member names exactly. index is the
        // m_selectedindex each button must set.
        typeof(Player_GameData).GetField(level).SetValue(Data, 1);
        Data.HaveMoney = 120;
        SaveManager.instance.saveData();
        StoreManager store = OpenStore();
        Text priceText = (Text)typeof(StoreManager).GetField(price).GetValue(store);
        // At level 1 the next level costs 100; after buying, 120 − 100 = 20 is left and the next
        // price reads 150.
        Assert.Equal("100", priceText.text);

        typeof(StoreManager).GetMethod(button).Invoke(store, null);
        Assert.Equal(index, store.m_selectedindex);
        Assert.True(store.m_TxConfirm.enabled);
        store.Btn_Confirm_OK();

        Player_GameData saved = Saved();
        Assert.Equal(20, saved.HaveMoney);
        Assert.Equal(2, typeof(Player_GameData).GetField(level).GetValue(saved));
        Assert.Equal("150", priceText.text);
        Assert.Equal("20", store.m_TxMoney.text);
        Assert.False(store.m_ObjBuyConfirm.activeSelf);
        Assert.Empty(Engine.Errors);
    }

    [Fact]
    public void An_upgrade_at_its_last_level_shows_Max_and_opens_nothing_more()
    {
        // Level 4 to 5 costs 1000 − 750 = 250; at level 5 the text reads Max and the button is
        // disabled, so pressing it again opens no confirm and charges nothing.
        Data.RecoverLevel = 4;
        Data.HaveMoney = 1000;
        StoreManager store = OpenStore();
        store.Btn_recover();
        store.Btn_Confirm_OK();

        Assert.Equal(5, Data.RecoverLevel);
        Assert.Equal("Max", store.m_TxRecover.text);
        Assert.False(store.m_BtnitemList[1].enabled);
        store.Btn_recover();
        Assert.False(store.m_ObjBuyConfirm.activeSelf);
        Assert.Equal(750, Data.HaveMoney);
    }

    [Fact]
    public void The_coin_doubler_charges_its_price()
    {
        Data.HaveMoney = 6000;
        SaveManager.instance.saveData();
        StoreManager store = OpenStore();
        Assert.Equal("5000", store.m_TxCoinDouble.text);

        // The coin doubler uses selected index 0; 6000 − 5000 leaves 1000.
        store.Btn_CoinDouble();
        Assert.Equal(0, store.m_selectedindex);
        store.Btn_Confirm_OK();

        Player_GameData saved = Saved();
        Assert.Equal(1000, saved.HaveMoney);
        Assert.True(saved.CoinDouble);
        Assert.Equal("Coin Double", store.m_TxCoinDouble.text);
        Assert.False(store.m_BtnitemList[0].enabled);
        Assert.Empty(Engine.Errors);
    }

    [Fact]
    public void The_coin_doubler_short_of_coins_offers_the_ad_instead()
    {
        // One coin short, so the store switches to the ad offer, index 10, with the ad text shown
        // instead of the buy text. Confirming then pays the ad's default reward, 4999 + 100 =
        // 5099, and does not buy the doubler.
        Data.HaveMoney = 4999;
        StoreManager store = OpenStore();

        store.Btn_CoinDouble();

        Assert.Equal(10, store.m_selectedindex);
        Assert.True(store.m_TxConfirmAd.enabled);
        Assert.False(store.m_TxConfirm.enabled);
        store.Btn_Confirm_OK();
        Assert.False(Data.CoinDouble);
        Assert.Equal(5099, Data.HaveMoney);
    }

    [Fact]
    public void Short_of_coins_the_store_offers_the_ad_and_its_reward_is_added_saved_and_shown()
    {
        // The fake ad pays 250, so 10 + 250 = 260 is saved and shown, while the recover level
        // stays at 0.
        RewardBasedVideoAd.RewardAmount = 250;
        Data.HaveMoney = 10;
        SaveManager.instance.saveData();
        StoreManager store = OpenStore();

        store.Btn_recover();
        Assert.Equal(10, store.m_selectedindex);
        Assert.True(store.m_TxConfirmAd.enabled);
        store.Btn_Confirm_OK();

        Player_GameData saved = Saved();
        Assert.Equal(260, saved.HaveMoney);
        Assert.Equal(0, saved.RecoverLevel);
        Assert.Equal("260", store.m_TxMoney.text);
        Assert.Empty(Engine.Errors);
    }

    [Fact]
    public void With_no_ad_loaded_the_fail_popup_shows_and_its_confirm_requests_another()
    {
        // With loads set to fail, the first watch still adds the default 100 (10 + 110). The
        // second confirm then finds no ad, shows the fail popup and leaves money unchanged.
        RewardBasedVideoAd.LoadFails = true;
        Data.HaveMoney = 10;
        StoreManager store = OpenStore();
        store.Btn_rewardAd();
        store.Btn_Confirm_OK();
        Assert.Equal(110, Data.HaveMoney);

        store.Btn_rewardAd();
        Assert.True(store.m_TxRewardAd.enabled);
        store.Btn_Confirm_OK();

        Assert.True(store.m_ObjADFailConfirm.activeSelf);
        Assert.Equal(110, Data.HaveMoney);
        // Loads are allowed again before the fail confirm, which requests a new ad, so
        // RewaradLoadedCheck must then report one loaded.
        RewardBasedVideoAd.LoadFails = false;
        store.Btn_AdFailConfirm();
        Assert.False(store.m_ObjADFailConfirm.activeSelf);
        Assert.True(AdsManager_AdMob.instance.RewaradLoadedCheck());
        Assert.Empty(Engine.Errors);
    }
}
