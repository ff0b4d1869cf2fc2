<?xml version="1.0" encoding="utf-8"?>
<Promotions>
<Item><ImgUrl>banner1.png</ImgUrl><ClickUrl>com.example.promo1</ClickUrl><FrameTime1>0.5</FrameTime1><FrameTime2>3</FrameTime2></Item>
<Item><ImgUrl>banner2.png</ImgUrl><ClickUrl>com.example.promo3</ClickUrl><FrameTime1>0.5</FrameTime1><FrameTime2>3</FrameTime2></Item>
</Promotions>
