<%@ Control Language="C#" AutoEventWireup="true" Inherits="Admin_Admin_Btm" %>
<div style="text-align:center;font-size:12px;color:#666;padding:8px">网站后台管理系统</div>
