market://details?id=com.example.ad1<br/>http://www.ads.example/adsserver/images/largebanner.gif
market://details?id=com.example.ad2<br/>http://www.ads.example/adsserver/images/small.gif
