create table YX_OrderForm (
    yx_id integer primary key,
    yx_orderformid nvarchar(50),
    yx_proid int,
    yx_proname nvarchar(200),
    yx_sumprice money,
    yx_sumcount int,
    yx_userid int,
    yx_rgoodsuser nvarchar(50),
    yx_rgoodstel nvarchar(50),
    yx_userpromoble nvarchar(50),
    yx_rgoodsaddr nvarchar(200),
    yx_rgoodscode nvarchar(20),
    yx_dgoodstype int,
    yx_dgoodsprice money,
    YX_OrderStart int default 0,
    yx_zfborderid nvarchar(50)
);
create table YX_Onlinepayment (
    yx_id integer primary key,
    yx_userid int,
    yx_adiKey nvarchar(100),
    yx_adiPartner nvarchar(100),
    yx_adiUser nvarchar(100)
);
create table YX_Worth (
    yx_id integer primary key,
    yx_userid int,
    yx_money money,
    yx_orderidstart int default 0,
    yx_start int default 0
);
create table YX_UserInfo (
    yx_userid integer primary key,
    yx_user nvarchar(50),
    yx_money money default 0
);
create table YX_Admin (
    yx_id integer primary key,
    yx_user nvarchar(50),
    yx_key nvarchar(50)
);
