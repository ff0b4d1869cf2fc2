market://details?id=com.example.ad1<br/>http://www.ads.example/adsserver/images/largebanner.gif
market://details?id=com.example.ad2<br/>http://www.ads.example/adsserver/images/small.gif
http://www.ads.example/offer_elnonor<br/>http://www.ads.example/adsserver/images/largebanner.gif
5550100_call<br/>http://www.ads.example/adsserver/images/small.gif
5550100#_#Hello_SMS<br/>http://www.ads.example/adsserver/images/largebanner.gif
